/*
 * Signal raised by BundleService after ReloadManifest finishes rebuilding its bundle lookup.
 */
using strange.extensions.signal.impl;
namespace RalveZa
{
    public class BundleManifestReloadedSignal : Signal
    {

    }
}
