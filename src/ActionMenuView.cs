/*
 * Shows a floating menu of unit actions over a match-grid tile. ShowMenu is a coroutine that
 * clears old buttons, adds one button per shown action into the anchor slots, replays the open
 * tweens and repositions the grid, with showingMenu blocking overlapping runs. HideMenu removes
 * the buttons and hides the contents. RepositionMenu only stores a tile, which LateUpdate projects
 * onto the HUD camera every frame so the menu follows the camera.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using strange.extensions.mediation.impl;
using System.Collections;
using RalveZa;
using System;

namespace RalveZa
{
    public class ActionMenuView : View
    {
        private Point2 setToThisPosition;
        public ExecuteUnitActionComponent actionButtonPrefab;
        public Color highlightedColor;
        public Color nonHighlightedColor;
        public GameObject menuContents;
        public UIGrid menuContainer;
        public int maxMenuItemsInView = 5;
        /// <summary>
        /// Filled in order, one button per shown action, so there must be at least as many anchors
        /// as non-wait actions given to ShowMenu.
        /// </summary>
        public List<GameObject> actionAnchors;
        public UITweener[] openMenuTweeners;
        /// <summary>
        /// x is added to world x and y to world z; e.g. (1, 2) shifts the point 1 unit along x and
        /// 2 along z.
        /// </summary>
        public Vector2 worldOffset;
        private bool showingMenu;


        [Inject]
        public IMatchCameraService matchCameraService
        { get; set; }

        [Inject]
        public IMatchGridService matchGridService
        { get; set; }


        protected override void Start()
        {
            base.Start();
            openMenuTweeners = gameObject.GetComponentsInChildren<UITweener>();
        }

        public IEnumerator ShowMenu(IEnumerable<IUnitAction> actions)
        {
            // A call made while an earlier run is still between yields exits at once.
            if(showingMenu)
            {
                Logger.Warn("Attempt to show the menu while the menu is still being initialized.", gameObject);
                yield break;
            }

            showingMenu = true;

            GameObjectUtil.DestroyAllChildren(menuContainer.transform);
            foreach(var actionAnchor in actionAnchors)
            {
                GameObjectUtil.DestroyAllChildren(actionAnchor.transform);
            }

            menuContents.SetActive(true);

            yield return null;

            int anchorIndex = 0;

            foreach(var action in actions)
            {
                // With fewer than two actions every pass is skipped and no buttons are made.
                if(actions.Count() < 2)
                   continue;
               
                   
                // Don't show wait option, since it's default.
                if(action is WaitUnitAction)
                   continue;


                // The index advances only for actions that get a button, so skipped wait actions
                // leave no gap.
                var menuButtonGo = NGUITools.AddChild(actionAnchors[anchorIndex++], actionButtonPrefab.gameObject);

                if(action is UnloadUnitAction)
                {
                    var triggerId = menuButtonGo.AddComponent<TriggerIDComponent>();
                    triggerId.Init("UNLOAD_UNIT");
                }

                var menuButton = menuButtonGo.GetComponent<ExecuteUnitActionComponent>();
                menuButton.Init(action);
            }

            foreach(var tweener in openMenuTweeners)
            {
                tweener.ResetToBeginning();
                tweener.PlayForward();
            }

            // Three frames pass before the grid is repositioned and the guard cleared.
            yield return null;
            yield return null;
            yield return null;
                        
            
            menuContainer.Reposition();
            showingMenu = false;
        }

        public void HideMenu()
        {

            if(menuContainer != null)
            {
                GameObjectUtil.DestroyAllChildren(menuContainer.transform);
                foreach(var actionAnchor in actionAnchors)
                {
                    GameObjectUtil.DestroyAllChildren(actionAnchor.transform);
                }
                menuContents.SetActive(false);
            }
        }

        public void SetActionMenuItemHighlight(IUnitAction highlightedAction, bool highlighted)
        {
            // Stops at the first button whose action equals the given one; each button must have a
            // UISprite and a child UILabel, which get the same colour.
            ExecuteUnitActionComponent[] actionComponents = gameObject.transform.GetComponentsInChildren<ExecuteUnitActionComponent>();
            foreach(ExecuteUnitActionComponent comp in actionComponents)
            {
                if(comp.associatedAction.Equals(highlightedAction))
                {
                    Color color = highlighted ? highlightedColor : nonHighlightedColor;
                    comp.gameObject.GetComponent<UISprite>().color = color;
                    comp.gameObject.GetComponentInChildren<UILabel>().color = color;
                    break;
                }
            }
        }

        public void RepositionMenu(Point2 points)
        {
            setToThisPosition = points;
        }   

        void LateUpdate()
        {
            if(matchGridService.isInitialized && matchCameraService.matchCamera != null)
            {
                // Calculate pos in screenspace
                Vector3 worldPos = matchGridService.TileToWorld(setToThisPosition);
                worldPos.x += worldOffset.x;
                worldPos.z += worldOffset.y;
                // The match camera maps the offset point to screen pixels and the HUD camera maps
                // them back into its own world, keeping the current z, so the menu sits over the
                // tile on screen.
                Vector2 screenPos = matchCameraService.matchCamera.WorldToScreenPoint(worldPos);

                // Convert screenspace point to new parent worldspace.
                Vector3 newParentPos = matchCameraService.hudCamera.ScreenToWorldPoint(screenPos);
                transform.position = new Vector3(newParentPos.x, newParentPos.y, transform.position.z);

            }
        }

    }
}
