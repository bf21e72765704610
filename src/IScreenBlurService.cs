using UnityEngine;
namespace RalveZa
{
    /// <summary>
    /// Interface for an application-wide service that works with accessing blurred screen
    /// render-textures.
    /// 
    /// When any method of this interface is triggered, the service will instantiate blurred render-texture
    /// within a designated part of the blurred overlay UI view. The elements of this view will be positioned on the
    /// specified UIPosition and also can be resized by the UIScale that's specified.
    /// 
    /// This service automatically initializes the screen cameras needed to capture a screenshot of the screen in the 
    /// moment in which the method is called. 
    /// 
    /// This means when investigating if the service is the cause of a bug, remember these things:
    /// 1. You can disable and enable the game object "Blur Rig" that exists at the scene in the hierarchy root, at 
    /// preview purposes. But keep in mind that this will change the depth value of the camera, causing already
    /// created layers to be black.
    /// 2. You can change the internal functioning of the layers, by adjusting the numbers the camera RenderSettings 
    /// provide.
    /// </summary>
    public interface IScreenBlurService
    {

        /// <summary>
        /// Each call makes a new layer; release it when done so its render texture is freed.
        /// </summary>
        IScreenBlurLayer BlurFromCameras(params Camera[] sourceCameras);
        /// <summary>
        /// Blurs whatever is on screen at the moment of the call.
        /// </summary>
        IScreenBlurLayer BlurCurrentlyVisible();
        /// <summary>
        /// Captures again into the same layer, for when the screen under it has changed.
        /// </summary>
        void RefreshBlurLayer(IScreenBlurLayer iScreenBlurLayer);
        /// <summary>
        /// Stops updating the layer but keeps it; ReleaseLayer frees it.
        /// </summary>
        void StopBlurringLayer(IScreenBlurLayer iScreenBlurLayer);
        void ReleaseLayer(IScreenBlurLayer screenBlurLayer);
        /// <summary>
        /// Frees every layer, for example on a scene change.
        /// </summary>
        void ReleaseAllLayers();
    }
}
