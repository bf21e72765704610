using System.Collections.Generic;

namespace RalveZa
{
    /**
     * Interface for classes extends that can use information posted through \"deep linking\" to store specific
     * routes required in the app, after invoking the constructor.
     * */
    public interface INavigationRoutable
    {
        /// <summary>
        /// Gets the deep-link path segments after construction, so route data does not go through
        /// the constructor.
        /// </summary>
        void InitWithRouteParams(List<string> routeParams);
    }
}
