/*
 * Declares three signals, carrying a back-button EBackButtonType, a visibility flag and a label
 * key string.
 */
using strange.extensions.signal.impl;

namespace RalveZa
{
    public class BackButtonClickedSignal : Signal<BackButtonClickedCommand.EBackButtonType>
    {

    }
    public class BackButtonVisiblitySignal : Signal<bool>
    {

    }

    public class BackButtonSetLabelKeySignal : Signal<string>
    {
    }

}
