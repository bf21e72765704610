/*
 * Keeps a stack of UI view entries, presenting each pushed view (cloning its prefab under the
 * parallax view when it has no instance yet) and hiding or switching off views as they are popped.
 * Entries are looked up by name in a static registry. InitWithRootView rebuilds that registry from
 * viewMappings and then pushes the root entry, so it must run before any other push or lookup.
 * controllerMetaList is the stack, with its last element on top, while controllerMetaDictionary
 * holds the entries that finished presenting. Adding through AddMetaData and removing through
 * RemoveMetaData re-dispatch the back button visibility and label, and animated pops switch input
 * off until the hide finishes.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;

namespace RalveZa
{
    public class UINavigationController : MonoBehaviour
    {
        [Inject]
        public IInputService inputService { get; set; }

        [Inject]
        public INavigationService navigationService { get; set; }

        [Inject]
        public UINavigationPresentableStateChangeSignal presentableStateChangeSignal { get; set; }

        [Inject]
        public IAnalyticsService analyticsService { get; set; }

        [Inject]
        public BackButtonSetLabelKeySignal backButtonSetLabelKeySignal { get; set; }

        [Inject]
        public BackButtonVisiblitySignal backButtonVisiblitySignal { get; set; }

        [Inject]
        public GarageToggleSceneVisibilitySignal toggleGarageSceneVisibilitySignal { get; set; }

        /// <summary>
        /// Static, so one setting applies to every controller. When true, popped views that came
        /// from a prefab are destroyed and their view and presentable cleared, so the next PushView
        /// clones the prefab again.
        /// </summary>
        public static bool NUKE_UI = false;

        /// <summary>
        /// Set in the inspector. RegisterViewMappings copies each entry into the static registry by
        /// name; a duplicate name, or an entry named 'root', makes initialisation throw.
        /// </summary>
        public List<UIViewControllerMetaData> viewMappings = new List<UIViewControllerMetaData>();

        /// <summary>
        /// The navigation stack: index 0 is the root entry pushed by InitWithRootView and the last
        /// element is the top view. A presentable view is added here as soon as its present starts.
        /// </summary>
        public List<UIViewControllerMetaData> controllerMetaList = new List<UIViewControllerMetaData>();

        /// <summary>
        /// Keyed by name. A presentable entry is added only when its present animation completes,
        /// so a view still presenting is on the list but not here.
        /// </summary>
        public Dictionary<string, UIViewControllerMetaData> controllerMetaDictionary = new Dictionary<string, UIViewControllerMetaData>();

        /// <summary>
        /// The root entry; PopView compares the top against this instance and refuses to pop it.
        /// </summary>
        public UIViewControllerMetaData meta = new UIViewControllerMetaData();

        /// <summary>
        /// The dictionary is static and shared by every controller, and Add throws on a duplicate
        /// name. InitWithRootView empties it first, so the latest initialised controller's
        /// mappings replace earlier ones.
        /// </summary>
        public static readonly Dictionary<string, UIViewControllerMetaData> viewMappingsDictionary = new Dictionary<string, UIViewControllerMetaData>(16);

        /// <summary>
        /// Root already has a view, so pushing it needs no parent lookup. Later pushes of prefab
        /// entries resolve the parallax parent through the registry filled here.
        /// </summary>
        public void InitWithRootView(Component root)
        {
            viewMappingsDictionary.Clear();
            RegisterViewMappings();

            meta.name = "root";
            meta.route = "app://root";
            meta.view = root;

            viewMappingsDictionary.Add(meta.name, meta);

            PushView(meta, false);
        }

        private void RegisterViewMappings()
        {
            if (viewMappings == null || viewMappings.Count == 0)
            {
                Logger.Error("ViewMappings invalid - either no mapping list is set up or this is being called before ViewMappings are added");
                return;
            }

            for (int i = 0; i < viewMappings.Count; ++i)
            {
                try
                {
                    // Dictionary.Add throws on a duplicate or null name. The catch rethrows with
                    // the offending name and the original as inner exception, and entries before
                    // it stay registered.
                    viewMappingsDictionary.Add(viewMappings[i].name, viewMappings[i]);
                }
                catch (Exception exc)
                {
                    throw new Exception ("Error Registering ViewMappings for View name: " + viewMappings[i].name, exc);
                }
            }
        }

        
        /// <summary>
        /// Resolves an instance for the entry, then either runs its present animation or simply
        /// activates it. An entry with a prefab and no view gets a new child object under
        /// parentView, named after the entry; an entry with a view reuses it. Example: an entry
        /// popped with NUKE_UI on has view null again, so pushing it clones its prefab anew.
        /// </summary>
        public void PushView(UIViewControllerMetaData meta, bool animated, ViewId parentView = ViewId.INVALID, bool modalContainer = false)
        {
            // An analytics record with the route goes out on every call, including the re-present
            // made by PopModal.
            analyticsService.SendRecord(new UIViewAnalyticsRecord(meta.route), EAnalyticsRecordFilter.Turbo);

            DebugNavAction("pushing " + meta.name);

            // INVALID means no parent was given, and prefab instances then go under the parallax
            // view.
            if (parentView == ViewId.INVALID)
            {
                parentView = ViewId.PARALLAX;
            }            

            if (meta.viewPrefab != null && meta.view == null)
            {
                GameObject go = NGUITools.AddChild(ViewByViewId(parentView).view.gameObject, meta.viewPrefab.gameObject);
                go.name = meta.name;

                meta.view = go.transform;

                meta.presentable = go.GetComponent<BasePresentableView>();
            }
            else if (meta.view != null)
            {               
                meta.presentable = meta.view.GetComponent<BasePresentableView>();
            }

            DebugNavAction("presenting view : " + meta.name);

            // This is read before this push touches the stack, so it is the view being covered.
            // Leaving headquarters for any view except ceogarage dispatches false to the garage
            // scene visibility signal.
            var topViewMeta = TopViewMeta();
            if (topViewMeta != null &&  TopViewMeta().name == UINavigationController.ViewIdToViewName(ViewId.HEADQUARTERS) && meta.name != UINavigationController.ViewIdToViewName(ViewId.CEOGARAGE))
                toggleGarageSceneVisibilitySignal.Dispatch(false);
                
            if (meta.presentable != null)
            {
                // A view presented again while still hiding.
                GiveBackInputOfCutShortHide(meta);

				// The entry is added to the list only, before the animation starts, so TopViewMeta
				// returns it during the present. The completion callback adds it to the dictionary
				// and reports the presentable's state.
				AddMetaData (meta, false, true, modalContainer);

                meta.presentable.PresentView(animated, delegate()
                {
					AddMetaData(meta, true, false, modalContainer);
                    presentableStateChangeSignal.Dispatch(meta.presentable.state, meta.presentable);
                });
            }
            else
            {
                if (meta.view == null || meta.view.gameObject == null)
                {
                    Logger.Error ("PushView : associated view or view prefab for " + meta.name + " is null");
                }

                // Views without a presentable have no animation. They are activated and added to
                // both the list and the dictionary at once.
                meta.view.gameObject.SetActive(true);
                AddMetaData(meta, true, true, modalContainer);
            }

        }

        /// <summary>
        /// Private method for adding UIViewControllerMetaData data to the proper lists with associated back button configuration
        /// </summary>
        /// <param name="meta">Metadata.</param>
        /// <param name="addToDictionary">If set to <c>true</c> add mappedView to the dictionary.</param>
        private void AddMetaData(UIViewControllerMetaData meta, bool addToDictionary = true, bool addToList = true, bool modalContainer = false)
        {
			// A modal container entry is already on the stack, because PushModal keeps it there
			// and PopModal re-presents it. Nothing is added for it and no back button signal is
			// sent.
			if (modalContainer)
				return;
			
			if (addToList) {
				controllerMetaList.Add (meta);

				// The back button follows the entry just added: it is hidden when the function is
				// None, and otherwise shown with backButtonKey as its label.
				if (meta.backButtonFunc == EBackButtonFunc.None) {
					backButtonVisiblitySignal.Dispatch (false);
				} else {
					backButtonVisiblitySignal.Dispatch (true);
					backButtonSetLabelKeySignal.Dispatch (meta.backButtonKey);
				}
			}

			if (!addToDictionary)
				return;
			
            // A second entry with the same name is logged and kept out of the dictionary, though
            // the list may hold it twice.
            if (controllerMetaDictionary.ContainsKey(meta.name))
            {
                Logger.Error("View with id '" + meta.name + "' already exist. Ignoring " + meta);
            }
            else
            {
                controllerMetaDictionary.Add(meta.name, meta);
            }
        }

        /// <summary>
        /// Searches by name from the top down and stops before index 0, so the bottom entry is
        /// never matched. Example: with [root, shop], 'shop' is found and 'root' is not.
        /// </summary>
        public bool IsViewOnStack(string viewId)
        {
            for (int i = controllerMetaList.Count - 1; i > 0; --i)
            {
                var item = controllerMetaList[i];
                if (string.Equals(item.name, viewId))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Both this and TopPresentableView throw on an empty stack, since TopViewMeta returns null
        /// then.
        /// </summary>
        public Component TopView()
        {
            return TopViewMeta().view;
        }

        public BasePresentableView TopPresentableView()
        {
            return TopViewMeta().presentable;
        }

        public UIViewControllerMetaData TopViewMeta()
        {
            if (controllerMetaList == null || controllerMetaList.Count < 1)
            {
                return null;
            }
            return controllerMetaList[controllerMetaList.Count - 1];
        }
        
        public UIViewControllerMetaData PopView()
        {
            return PopView(true, true);
        }

        public UIViewControllerMetaData PopView(bool animated)
        {
            return PopView(animated, true);
        }

        /// <summary>
        /// Hides the current top with modalContainer true, so it stays on the stack underneath,
        /// then pushes the modal. Example: [root, battlesmenu] plus modal shop gives [root,
        /// battlesmenu, shop], with battlesmenu hidden.
        /// </summary>
        public void PushModal(UIViewControllerMetaData meta, bool animated, bool disable)
        {
            PopView(animated, disable, true);
            PushView(meta, animated);
        }

        /// <summary>
        /// Pops the modal off the stack, then walks down from the top, skipping entries with the
        /// modal's name. The first other entry is re-presented with modalContainer true, so it is
        /// not added again. Continuing the example, popping shop leaves [root, battlesmenu] and
        /// presents battlesmenu again. The walk stops before index 0, so when only root remains
        /// below, nothing is re-presented and null is returned.
        /// </summary>
        public UIViewControllerMetaData PopModal(bool animated, bool disable)
        {
            var modalView = PopView(animated, disable, false);

            if (modalView == null)
                return null;

            for (int i = controllerMetaList.Count -1; i > 0; --i)
            {
                var item = controllerMetaList[i];
                if (string.Equals(item.name, modalView.name))
                    continue;

                PushView(item, animated, ViewId.INVALID, true);
                return item;
            }

            return null;
        }

        /// <summary>
        /// Returns null when the top is the root entry. Otherwise the top entry is returned at
        /// once, even though with animation it leaves the stack only when its hide completes.
        /// </summary>
        public UIViewControllerMetaData PopView(bool animated, bool disable, bool modalContainer = false)
        {
            UIViewControllerMetaData topMeta = TopViewMeta();

            if (topMeta == meta)
                return null;

            DebugNavAction ("pop view " + topMeta.name);

            // A view already switched off (by a PopToView) has no hide to play and is popped at once.
            if (topMeta.presentable != null && animated == true && topMeta.view.gameObject.activeInHierarchy)
            {
                // Input stays off for the whole hide and is turned back on in the callback.
                // GiveBackInputOfCutShortHide covers hides that never call back.
                inputService.SetInputState(false);
                topMeta.presentable.HideView(animated, delegate()
                {
                    inputService.SetInputState(true);

                    // don't pop view off if it's a modal container
                    if (!modalContainer)
                        RemoveMetaData(topMeta);

                    // disable applies only on the animated path. The view is disabled after hiding
                    // and reported as Hidden, and with NUKE_UI an instance made from a prefab is
                    // destroyed.
                    if (disable)
                    {
                        topMeta.presentable.DisableView();
                        presentableStateChangeSignal.Dispatch(PresentState.Hidden, topMeta.presentable);

                        if (NUKE_UI && topMeta.viewPrefab != null)
                        {
                            NGUITools.Destroy(topMeta.view.gameObject);
                            topMeta.view = null;
                            topMeta.presentable = null;
                        }
                    }
                });
            }
            else
            {
                // Without animation, without a presentable, or with the view already inactive, the
                // object is switched off at once and the entry removed unless it is a modal
                // container. No Hidden state is dispatched on this path.
                topMeta.view.gameObject.SetActive(false);

                if (!modalContainer)
                    RemoveMetaData(topMeta);


                if (NUKE_UI && topMeta.viewPrefab != null)
                {
                    NGUITools.Destroy(topMeta.view.gameObject);
                    topMeta.view = null;
                    topMeta.presentable = null;
                }
            }

            return topMeta;
        }

        /// <summary>
        /// A view still hiding from a PopView that is presented again or switched off before its hide ends may never
        /// see that hide call back, so the input that PopView turned off until then is turned on here.
        /// </summary>
        private void GiveBackInputOfCutShortHide(UIViewControllerMetaData meta)
        {
            if (meta.presentable != null && meta.presentable.state == PresentState.Hiding)
            {
                inputService.SetInputState(true);
            }
        }

        /// <summary>
        /// Remove UIViewControllerMetaData from data
        /// </summary>
        /// <param name="meta">Meta.</param>
        public void RemoveMetaData(UIViewControllerMetaData meta)
        {
            // Removes the last entry with the same name, the one nearest the top. The dictionary
            // entry is dropped only when no other entry with that name remains. Example: [root,
            // shop, rewards, shop] loses its top shop, and since shop is still at index 1 the
            // dictionary keeps it.
            int index = controllerMetaList.FindLastIndex(delegate(UIViewControllerMetaData metaData)
            {
                return metaData.name == meta.name;
            });

            if (index > -1)
                controllerMetaList.RemoveAt(index);

            UIViewControllerMetaData foundMeta = controllerMetaList.Find(delegate(UIViewControllerMetaData metaData)
            {
                return metaData.name == meta.name;
            });

            if (foundMeta == null)
            {
                controllerMetaDictionary.Remove(meta.name);
            }

            // Reset back button info based on new top viewmeta
            UIViewControllerMetaData newTopMeta = TopViewMeta();
            if (newTopMeta.backButtonFunc == EBackButtonFunc.None)
            {
                backButtonVisiblitySignal.Dispatch(false);
            }
            else
            {
                backButtonVisiblitySignal.Dispatch(true);
                backButtonSetLabelKeySignal.Dispatch(newTopMeta.backButtonKey);
            }
        }

        /// <summary>
        /// Matches the entry by reference. Each entry strictly between it and the top is switched
        /// off at once, while the top entry is left for PopView, so only the top plays a hide
        /// animation.
        /// </summary>
        public void PopToView(UIViewControllerMetaData meta, bool animated)
        {


            DebugNavAction("pop to view : " + meta.name);
            int metaIndex = controllerMetaList.IndexOf(meta);

            if (metaIndex == -1)
            {
                return;
            }

            var newList = controllerMetaList.ToList();
            // Walks downward from the entry below the top, so each RemoveAt leaves the lower
            // indices unchanged. Example: [root, a, b, c] with target a gives metaIndex 1; i runs
            // only at 2, removing b to leave [root, a, c], and then c is popped by PopView. When
            // the target is already on top, the loop does not run and nothing is popped.
            for (int i = newList.Count - 2; i >= metaIndex + 1; i--)
            {
                UIViewControllerMetaData mData = controllerMetaList[i];

                // Views still visible are reported as Hidden, since they skip HideView.
                if (mData.presentable != null && mData.view.gameObject.activeInHierarchy)
                {
                    presentableStateChangeSignal.Dispatch(PresentState.Hidden, mData.presentable);
                }

                // A view switched off while still hiding.
                GiveBackInputOfCutShortHide(mData);

                mData.view.gameObject.SetActive(false);
                // Removed directly by name. Back button signals are sent only if the final PopView
                // removes the top through RemoveMetaData.
                controllerMetaDictionary.Remove(mData.name);
                controllerMetaList.RemoveAt(i);


            }

            if (TopView() != meta.view)
            {
                PopView(animated);
            }
        }

        /// <summary>
        /// Index 0 holds the root entry pushed by InitWithRootView.
        /// </summary>
        public void PopToRootView(bool animated)
        {
            PopToView(controllerMetaList[0], animated);
        }

        /// <summary>
        /// Maps each listed ViewId to its registry name, which must equal the name used in
        /// viewMappings ('root' for ROOT). Any other ViewId throws ArgumentException.
        /// </summary>
        public static string ViewIdToViewName(ViewId viewId)
        {
            string viewName = null;
            switch (viewId)
            {
                case ViewId.ROOT:
                    viewName = "root";
                    break;

				case ViewId.LOADING:
					viewName = "loading";
					break;

				case ViewId.RESULTS:
					viewName = "results";
					break;

                case ViewId.MAINVIEW:
                    viewName = "mainview";
                    break;

                case ViewId.INVASION:
                    viewName = "invasion";
                    break;

                case ViewId.BATTLESMENU:
                    viewName = "battlesmenu";
                    break;

                case ViewId.CEOGARAGE:
                    viewName = "ceogarage";
                    break;

                case ViewId.MATCHHUD:
                    viewName = "matchhud";
                    break;

                case ViewId.HEADQUARTERS:
                    viewName = "headquarters";
                    break;

                case ViewId.PVE:
                    viewName = "pve";
                    break;

                case ViewId.SHOP:
                    viewName = "shop";
                    break;

                case ViewId.TURN_REWARDS:
                    viewName = "turnrewards";
                    break;

                case ViewId.END_TURN_VIEW:
                    viewName = "endturnview";
                    break;

                case ViewId.MATCHCUSTOM:
                    viewName = "matchcustom";
                    break;

                case ViewId.PARALLAX:
                    viewName = "parallax";
                    break;

                case ViewId.LEVEL_UP:
                    viewName = "levelup";
                    break;

                case ViewId.TURN_TRANSITION:
                    viewName = "turntransition";
                    break;

                case ViewId.FTUE:
                    viewName = "ftue";
                    break;

                case ViewId.FTUE_INTRO:
                    viewName = "ftue_intro";
                    break;

                case ViewId.ACHIEVEMENTS:
                    viewName = "achievements";
                    break;

                case ViewId.UNIT_INVENTORY:
                    viewName = "unitinventory";
                    break;

                case ViewId.UNIT_MORE_INFO:
                    viewName = "unitmoreinfo";
                    break;

                case ViewId.UNIT_DIRECTORY:
                    viewName = "unitdirectory";
                    break;

                case ViewId.UNIT_SKIN_INFO:
                    viewName = "unitskininfo";
                    break;

                case ViewId.MATCH_STATS:
                	viewName = "matchstats";
                    break;
                
                case ViewId.GAME_SETTINGS:
                	viewName = "gamesettings";
                	break;

                case ViewId.USER_PROFILE:
                    viewName = "userprofile";
                    break;

                case ViewId.PLAYER_PROFILE:
                	viewName = "playerprofile";
                    break;

                case ViewId.SHOP_CURRENCY:
                viewName = "shopcurrency";
                    break;

			    case ViewId.SHOP_GACHA:
			    viewName = "shopgacha";
				    break;

				case ViewId.REWARDS:
				viewName = "rewards";
					break;

				case ViewId.GACHA_REVEAL:
				viewName = "gachareveal";
					break;

				case ViewId.DAILY_QUEST:
					viewName = "dailyquest";
					break;

				case ViewId.LOGIN_POPUP:
					viewName = "loginpopup";
				    break;

				case ViewId.LEADERBOARD:
					viewName = "leaderboard";
					break;

				case ViewId.MORE_BATTLES:
					viewName = "morebattles";
					break;

				case ViewId.MESSAGES:
					viewName = "messages";
					break;

				case ViewId.CREATE_USER_NAME:
					viewName = "createusername";
					break;

                case ViewId.DAILY_LOGIN_REWARDS:
                    viewName = "dailyloginrewards";
                    break;

                case ViewId.MESSAGE_PORTAL:
                    viewName = "messageportal";
                    break;

            default:
                throw new ArgumentException ("Unable to convert ViewId to View:" + viewId.ToString());
            }

            return viewName;
        }

        public static UIViewControllerMetaData ViewByViewId(ViewId viewId)
        {
            return ViewByName(ViewIdToViewName(viewId));
        }

        /// <summary>
        /// Unknown names are logged and give null, so PushView's parent lookup needs the parent's
        /// name to be registered first.
        /// </summary>
        public static UIViewControllerMetaData ViewByName(string viewName)
        {
            if (!viewMappingsDictionary.ContainsKey(viewName))
            {
                Logger.Error("Invalid view name while trying to get a view: " + viewName);
                return null;
            }

            return viewMappingsDictionary[viewName];
        }

        private void DebugNavAction(string msg)
        {


            Logger.Log ("[NavAction] " + msg,GameLoggerLevel.UI);
        }
    }
}
