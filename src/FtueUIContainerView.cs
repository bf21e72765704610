/*
 * Builds and removes tutorial overlays at runtime. AddUI clones a UI prefab under uiContainer,
 * with an optional background and coloured text. AddUnit creates a named holder under
 * unitContainer and fills it with a unit model from the prefab service. Children are found again
 * by the id used as their name, and the unit camera stays active only while unit holders remain.
 */
using strange.extensions.mediation.impl;
using UnityEngine;
using System.Collections;

namespace RalveZa
{
    public class FtueUIContainerView : View
    {
        public GameObject uiContainer;

        public GameObject uiCamera;

        public GameObject unitContainer;

        public GameObject unitCamera;

        public FtueUiView ftueUiPrefab;

        [Inject]
        public IUnitPrefabService unitPrefabService { get; set; }

        public void AddUI(string id, Vector2 position, Vector2 size, int layer, Texture background, string text, Color color)
        {
            FtueUiView ftueUiView = NGUITools.AddChild(uiContainer, ftueUiPrefab.gameObject).GetComponent<FtueUiView>();
            ftueUiView.name = id;

            if (background != null)
            {
                ftueUiView.backgroundTexture.mainTexture = background;

                GameObject uiRoot = GameObject.FindWithTag("Match.UI");

                // A height above 1000 means the whole screen, so the background is anchored to the
                // object tagged Match.UI. A 640x1200 size fills the screen, while 400x300 gets a
                // 400 by 300 rect.
                if (size.y > 1000f)
                {
                    // Anchor to whole screen
                    ftueUiView.backgroundTexture.SetAnchor(uiRoot, 0, 0, 0, 0);
                }
                else
                {
                    ftueUiView.backgroundTexture.SetRect(0, 0, size.x, size.y);
                }
            }

            if (!string.IsNullOrEmpty(text))
            {
                ftueUiView.label.SetLabel(text);
                ftueUiView.label.label.color = color;
            }

            ftueUiView.transform.localPosition = new Vector3(position.x, position.y);
        }

        public void RemoveUI(string id)
        {
            // Finds a direct child named id. When two children share an id, each call removes only
            // one of them.
            Transform uiToDestroy = uiContainer.transform.FindChild(id);
            if (uiToDestroy != null)
            {
                GameObject uiToUnload = uiToDestroy.gameObject;
                UITexture uiTextureToUnload = uiToUnload.GetComponent<UITexture>();
                if (uiTextureToUnload != null)
                {
                    Texture textureToUnload = uiTextureToUnload.mainTexture;
                    if (textureToUnload != null)
                    {
                        Resources.UnloadAsset(textureToUnload);
                    }
                }

                // Removal is immediate, so a following AddUI with the same id finds only the new
                // child.
                DestroyImmediate(uiToUnload);
            }
            else
            {
                Logger.Error("Could not find FTUE UI child : " + id);
            }
        }

        public void RemoveAllUI()
        {
            // Destroy is deferred to the end of the frame, so childCount stays fixed during the
            // loop and every child is visited.
            for(int i = 0; i < uiContainer.transform.childCount; ++i)
            {
                Transform child = uiContainer.transform.GetChild(i);
                Destroy(child.gameObject);
            }
        }
        
        public void AddUnit(string id, Vector2 position, string unitVisualId)
        {
            GameObject go = new GameObject(id);
            go.transform.parent = unitContainer.transform;
            GameObjectUtil.SetLayerRecursive(go, LayerMask.LayerToName(unitContainer.layer));

			//The local position is offset by 10 world units in depth so it doesn't clip with other things in the scene when rendering.
			var localPosition = new Vector3(position.x, position.y, 10f / transform.lossyScale.z);
            go.transform.localPosition = localPosition;
            go.transform.localRotation = Quaternion.Euler(0, 180f, 0);
            
            // The model may load over several frames, so the camera is switched on before the
            // model exists.
            StartCoroutine(AddUnitHelper(go, unitVisualId));
            unitCamera.SetActive(true);
        }

        private IEnumerator AddUnitHelper(GameObject parent, string unitVisualId)
        {
            if (parent!= null)
            {
                if (!this.unitPrefabService.IsUnitPrefabLoaded(unitVisualId))
                {
                    // When the prefab is not yet loaded, this waits for the nested load coroutine
                    // to finish.
                    yield return StartCoroutine(this.unitPrefabService.LoadUnitPrefabCoroutine(unitVisualId));
                }

                var unitGO = this.unitPrefabService.CreateUnitInstance(unitVisualId, parent.transform);
                // The new instance keeps the prefab's layers until this call, so it is set to the
                // container's layer here.
                GameObjectUtil.SetLayerRecursive(unitGO, LayerMask.LayerToName(unitContainer.layer));
            }
        }

        public void RemoveUnit(string id)
        {
            Transform unitToDestroy = unitContainer.transform.FindChild(id);
            if (unitToDestroy != null)
            {
                DestroyImmediate(unitToDestroy.gameObject);
            }
            // This runs even when no child matched, so the camera reflects whether any unit holder
            // remains.
            unitCamera.SetActive(unitContainer.transform.childCount > 0);
        }

        public void RemoveAllUnits()
        {
            for(int i = 0; i < unitContainer.transform.childCount; ++i)
            {
                Transform child = unitContainer.transform.GetChild(i);
                Destroy(child.gameObject);
            }
            // The camera is switched off directly, because the deferred Destroy calls leave
            // childCount unchanged until the end of the frame.
            unitCamera.SetActive(false);
        }
    }
}
