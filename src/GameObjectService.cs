/*
 * Keeps a map from model keys to Unity game objects for subclasses, which build objects in
 * CreateNewGameObject and register them with AddGameObject. Removal is deferred: DestroyGameObject
 * drops the entry, hides the object and queues it, and a coroutine started in Awake destroys
 * queued objects one at a time. Awake must run before the other methods, since it creates the map
 * and the queue.
 */
using UnityEngine;
using System.Collections.Generic;

namespace RalveZa
{
    public abstract class GameObjectService<T> : MonoBehaviour, IGameObjectService<T> where T : IModel
    {
        private Queue<GameObject> deleteQueue;
        protected Dictionary<T, GameObject> gameObjects;

        protected virtual void Awake()
        {
            gameObjects = new Dictionary<T, GameObject>();
            deleteQueue = new Queue<GameObject>();

            StartCoroutine(DeleteCoroutine());
        }

        public virtual void Init()
        {
        }

        public virtual System.Collections.IEnumerator Clear()
        {
            // The keys are copied first because each started DestroyGameObject runs up to its
            // removal at once, which would otherwise change the dictionary during enumeration.
            List<T> allPossibleKeys = new List<T>(gameObjects.Keys);

            foreach (var key in allPossibleKeys)
            {
                StartCoroutine(DestroyGameObject(key));
            }

            gameObjects.Clear();

            yield break;
        }

        public abstract System.Collections.IEnumerator CreateNewGameObject(CreateGameObjectRequest<T> request);

        public virtual GameObject AddGameObject(T key, GameObject gameObjectToAdd)
        {
            // An existing entry for the same key is overwritten, and its old object is left alive.
            gameObjects[key] = gameObjectToAdd;
            return gameObjectToAdd;
        }

        public virtual GameObject GetGameObject(T key)
        {
            if (key == null)
            {
                Logger.Error("Null is not an option for key.");

                return null;
            }

            if (!gameObjects.ContainsKey(key))
            {
                Logger.Warn("No record for '" + key + "'");
                return null;
            }

            // Unity's == reports destroyed objects as null, so this catches an entry whose object
            // was destroyed elsewhere.
            if(gameObjects[key] == null)
            {
                Logger.Error("The game object at key : " + key + " is null");

                return null;
            }

            return gameObjects[key];
        }

        public virtual System.Collections.IEnumerator DestroyGameObject(T key)
        {
            if (key == null)
            {
                Logger.Error("Key cannot be null when attempting to destroy associated game object.");

                yield break;
            }

            if (!gameObjects.ContainsKey(key))
            {
                Logger.Error("No record of '" + key + "' to destroy.");

                yield break;
            }

            GameObject goToDestroy = gameObjects[key];

            // The entry is removed right away, so lookups fail at once even though Destroy runs
            // frames later.
            gameObjects.Remove(key);

            if (goToDestroy != null)
            {
                PrepareForDestruction(key, goToDestroy);

                deleteQueue.Enqueue(goToDestroy);
            }
        }

        protected virtual void PrepareForDestruction(T key, GameObject goToDestroy)
        {
            goToDestroy.transform.position = new Vector3(5000f, 5000f, 5000f);
            goToDestroy.SetActive(false);
        }

        private System.Collections.IEnumerator DeleteCoroutine()
        {
            while (true)
            {
                if (deleteQueue.Count > 0)
                {
                    GameObject go = deleteQueue.Dequeue();

                    Destroy(go);
                }

                // At most one object is destroyed per three frames; for example, ten queued
                // objects take about thirty frames to clear.
                yield return null; yield return null; yield return null;
            }
        }
    }
}
