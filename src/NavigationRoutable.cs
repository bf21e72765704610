using UnityEngine;
using System.Collections.Generic;


namespace RalveZa
{
	public class NavigationRoutable : MonoBehaviour, INavigationRoutable
	{
		protected List<string> routeParams = new List<string>();

		/// <summary>
		/// Implement this method to have access to the parameters that
		/// has the routable route.
		/// </summary>
		/// <param name="routeParams">Route parameters.</param>
		public virtual void InitWithRouteParams(List<string> routeParams)
		{
			// Stores the caller's list itself rather than a copy, replacing the default empty
			// list.
			this.routeParams = routeParams;
		}
	}
}
