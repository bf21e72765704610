/*
 * Tab bar that keeps exactly one selected tab, or none. InitWithTabBarItems spawns tabs from a
 * named pool, sets their titles, sprites and linked pages, dims the disabled pages, picks a
 * default tab, then calls Init. Init, which runs only once, gathers the tabs, sends each tab's
 * selection back to the selectedItem setter, anchors each sprite to layoutContainer by its index,
 * and selects the default tab one frame later. The setter does all the state work: it deselects
 * and reports the old tab, selects and reports the new one, then clears the flag on every other
 * tab.
 */
namespace RalveZa
{
    using System;
    using UnityEngine;
	using System.Collections;
	using System.Collections.Generic;
    using strange.extensions.mediation.impl;
    using PathologicalGames;

    public class TabBarContainerView : View
    {
        public TabBarItemView defaultSelectedItem;
        public SpawnPool tabsPool;
        public TabBarLayout layoutDirection;
        /// <summary>
        /// Called for the tab that lost selection and again for the one that gained it.
        /// </summary>
        public Action<TabBarItemView> onSelectionChanged;
        /// <summary>
        /// Called instead of a change when the selected tab is selected again.
        /// </summary>
        public Action<TabBarItemView> onPreviouslySelected;
        public Transform layoutContainer;
        /// <summary>
        /// Set at the end of Init so that later calls return at once.
        /// </summary>
        private bool bInitDone = false;
        private TabBarItemView previouslySelected;

        public bool hideOnSelection = true;

        private TabBarItemView _selectedItem;
        public TabBarItemView selectedItem
        {
            get
            {
                return this._selectedItem;
            }
            set
            {
                // Reselection takes the short path only when onPreviouslySelected is set. Without
                // it, the full path runs with old and new being the same tab: its flag goes false,
                // then true, and onSelectionChanged fires twice for it.
                if(this._selectedItem == value && this.onPreviouslySelected != null)
                {
                    if(this._selectedItem != null)
                    {
                        this.onPreviouslySelected(this._selectedItem);
                    }
                    return;
                }
                // The outgoing tab is deselected and reported before the new value is stored.
                this.previouslySelected = this._selectedItem;
                if(this.previouslySelected != null)
                {
                    this.previouslySelected.selected = false;
                    if(this.onSelectionChanged != null)
                    {
                        this.onSelectionChanged(this.previouslySelected);
                    }
                }
                this._selectedItem = value;
                if(this._selectedItem != null)
                {
                    this._selectedItem.selected = true;
                }

                // Also fires when value is null, which clears the selection.
                if(this.onSelectionChanged != null)
                {
                    this.onSelectionChanged(this._selectedItem);
                }
                // Clears the flag on every other tab, keeping the rule of a single selected tab.
                OnFinishedAnimatingCurrentlySelected();
            }
        }

        private List<TabBarItemView> items = new List<TabBarItemView>();

        internal void Init()
        {
            if(bInitDone)
                return;

            // Child tabs are gathered only when the list is empty, so the tabs added by
            // InitWithTabBarItems are used as they are.
            if(items == null || items.Count == 0)
            {
                items = new List<TabBarItemView>(GetComponentsInChildren<TabBarItemView>());
            }

            for (int i = 0; i < items.Count; i++)
            {

                var item = items[i];
                // Each tab reports a click through this callback, which routes it to the
                // selectedItem setter.
                item.tabSelected = (TabBarItemView tabItem) => {
                    OnTabSelected(tabItem);
                };
                item.Init();
                
                var sprite = item.GetComponent<UISprite>();
                // Tabs are laid out only when the tab has a sprite and the container has a
                // UIWidget; otherwise they keep their own position.
                if(sprite != null && layoutContainer != null && layoutContainer.GetComponent<UIWidget>() != null)
                {
                    UIWidget containerWidget = layoutContainer.GetComponent<UIWidget>();
                    sprite.SetAnchor(layoutContainer);
                    if(this.layoutDirection == TabBarLayout.TabBarLayoutVertical)
                    {
                        sprite.leftAnchor.absolute = 0;
                        sprite.rightAnchor.absolute = 0;
                        // Each tab takes the container's size, shifted by its index. Example,
                        // vertical: container height 80 and index 2 give -(80 + 16) * 2 = -192 on
                        // both the top and bottom anchors. Horizontal: width 200 and index 1 give
                        // 234 on both the left and right anchors.
                        sprite.bottomAnchor.absolute = -(containerWidget.height + 16) * i;
                        sprite.topAnchor.absolute = -(containerWidget.height + 16) * i;
                    }
                    else if(this.layoutDirection == TabBarLayout.TabBarLayoutHorizontal)
                    {
                        sprite.leftAnchor.absolute = ((int)containerWidget.width + 34) * i;
                        sprite.rightAnchor.absolute = ((int)containerWidget.width + 34) * i;
                        sprite.bottomAnchor.absolute = 0;
                        sprite.topAnchor.absolute = 0;
                    }
                }
            }

            if(defaultSelectedItem != null)
            {
                this.StartCoroutine(DefaultSelectionCoroutine());
            }
            bInitDone = true;
        }

        IEnumerator DefaultSelectionCoroutine()
        {
            // Waits one frame, and selects the default only if nothing has been selected by then.
            yield return null;
            if(selectedItem == null)
            {
                selectedItem = defaultSelectedItem;
            }
        }

        public void InitWithTabBarItems(List<string> tabBars, List<string> spriteNames, List<ViewId>pages, string defaultSelected, Transform tabPrefab, string tabPoolName, List<ViewId> disabledPages = null)
        {
            // The pool name is prefixed with this class name and the given suffix.
            tabsPool = PoolManager.Pools.Create("TabBarContainerView_" + tabPoolName, this.gameObject);
            tabsPool.useLocalTransform = true;
            tabsPool.matchPoolLayer = true;
            tabsPool.matchPoolScale = true;

            for (int i = 0; i < tabBars.Count; i++)
            {
                Transform tabItemGo = tabsPool.Spawn(tabPrefab);
                var tabItem = tabItemGo.GetComponent<TabBarItemView>();
                if (tabItem == null)
                {
                    Logger.Warn("Adding a tab bar view without TabBarItemView component" + tabItemGo.ToString());
                    continue;
                }
                items.Add(tabItem);
                // The title is uppercased, but defaultSelected is compared with the original
                // string, so the case must match exactly.
                tabItem.titleString = tabBars[i].ToUpper();
                // spriteNames and pages are read at index i, so when they are not null they must
                // be at least as long as tabBars.
                if(spriteNames != null && !string.IsNullOrEmpty(spriteNames[i]))
                {
                    tabItem.spriteName = spriteNames[i];
                }
                if(pages != null)
                {
                    // ViewId.NONE leaves the tab's activatedViewId unchanged.
                    if(pages[i] != ViewId.NONE)
                    {
                        tabItem.activatedViewId = pages[i];
                        // A disabled page shows at half alpha, and its collider is switched off so
                        // it cannot be clicked.
                        if(disabledPages != null && disabledPages.Contains(pages[i]))
                        {
                            UIWidget widget = tabItem.GetComponent<UIWidget>();
                            if(widget != null)
                            {
                                widget.alpha = 0.5f;
                            }
                            var boxCollider = tabItem.GetComponent<BoxCollider>();
                            boxCollider.enabled = false;
                        }
                    }

                }
                if(tabBars[i] == defaultSelected)
                {
                    defaultSelectedItem = tabItem;
                }
            }

            // If Init has already run, it returns at once, and the tabs spawned here are neither
            // wired nor anchored.
            this.Init();
        }

        private void OnTabSelected(TabBarItemView item)
        {
            selectedItem = item;
        }

        private void OnFinishedAnimatingCurrentlySelected()
        {
            foreach (var item in this.items)
            {
                if(item != this._selectedItem)
                {
                    item.selected = false;
                }
            }
        }

        /// <summary>
        /// Returns the first tab whose linked page matches, or null if none does.
        /// </summary>
        public TabBarItemView ItemByActivatedViewId(ViewId activatedViewId)
        {
            foreach (var item in items)
            {
                if(item.activatedViewId == activatedViewId)
                {
                    return item;
                }
            }
            return null;
        }
    }
}
