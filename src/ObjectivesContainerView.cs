/*
 * Owns the list of objective rows under a grid transform. Init must run before the other methods,
 * because it creates the list and destroys any children already under the container.
 * CreateNewObjective instantiates the prefab there, records its view and asks the grid to
 * reposition. The expand and collapse coroutines start each row's fade and end in the same frame,
 * so callers yielding on them do not wait for the fades.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using strange.extensions.mediation.impl;

namespace RalveZa
{
    public class ObjectivesContainerView : View
    {
        public Transform m_containerGameObject = null;
        public ObjectiveEntryView m_ObjectiveEntryPrefab = null;

        private List<ObjectiveEntryView> objectiveEntries = null;

        public ObjectivesContainerView()
        {
            
        }

        public void Init()
        {
            objectiveEntries = new List<ObjectiveEntryView>();
            GameObjectUtil.DestroyAllChildren(m_containerGameObject);
        }

        public IEnumerator CollapseCoroutine()
        {
            for(int i = 0; i < objectiveEntries.Count; ++i)
            {
                ObjectiveEntryView objView = objectiveEntries[i];

                StartCoroutine(objView.CollapseCoroutine());
            }

            yield break;
        }

        public IEnumerator ExpandCoroutine()
        {
            for(int i = 0; i < objectiveEntries.Count; ++i)
            {
                // Each row is switched active before its fade starts, since a collapsed panel may
                // have left it inactive.
                objectiveEntries[i].gameObject.SetActive(true);
                ObjectiveEntryView objView = objectiveEntries[i];

                StartCoroutine(objView.ExpandCoroutine());
            }
            
            yield break;
        }

        public GameObject CreateNewObjective()
        {
            GameObject inst = NGUITools.AddChild(m_containerGameObject.gameObject, m_ObjectiveEntryPrefab.gameObject);
            objectiveEntries.Add(inst.GetComponent<ObjectiveEntryView>());
            m_containerGameObject.GetComponent<UIGrid>().repositionNow = true;

            return inst;
        }
    }
}
