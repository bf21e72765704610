using UnityEngine;
using strange.extensions.promise.api;

namespace RalveZa
{
    /**
	 *
	 * The interface which defines how our project will communicate with the network.
	 *
	 */
    public interface INetworkService
    {
        /// <summary>
        /// TResponse needs a parameterless constructor so the service can create the response
        /// object itself.
        /// </summary>
        void ExecuteRequest<TResponse>(NetworkRequestVO<TResponse> requestVO) where TResponse : NetworkResponseVO, new();
        /// <summary>
        /// Repeats every frequency seconds; immediate decides whether the first request goes out
        /// right away.
        /// </summary>
        void ExecuteRequestOnRepeat<TResponse>(NetworkRequestVO<TResponse> requestVO, float frequency = 10f, bool immediate = true) where TResponse : NetworkResponseVO, new();
    }
}
