/*
 * Exposes a blur layer's result render texture and its source cameras.
 */
using UnityEngine;
namespace RalveZa
{
    public interface IScreenBlurLayer
    {
        RenderTexture resultTexture { get; }
        Camera[] sourceCameras { get; }
    }
}
