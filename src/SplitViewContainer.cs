/*
 * Keeps the list of split view items. If the list is empty or null when the object is enabled, it
 * is filled from the child components. ItemExist checks whether an item is in the list.
 */
namespace RalveZa
{
    using UnityEngine;
    using strange.extensions.mediation.impl;
	using System.Collections.Generic;


	public class SplitViewContainer : View
    {
        public List<SplitViewItem> items = new List<SplitViewItem>();

		protected virtual void OnEnable()
		{
            // The fallback applies only when the list is null or empty; a list set in the
            // inspector or through InitWithItems is kept.
            if(items == null || items.Count == 0)
            {
                items = new List<SplitViewItem>(GetComponentsInChildren<SplitViewItem>());
            }

		}

        public void InitWithItems(List<SplitViewItem> views)
        {
            // Stores the caller's list itself, so later changes to that list show up here.
            this.items = views;
        }

        public bool ItemExist(SplitViewItem view)
        {
            if(view == null)
            {
                return false;
            }
            foreach (var item in items)
            {
                // Compares references with Unity's equality, so a destroyed object never matches.
                if(item == view)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
