/*
 * A process-wide registry that maps names to GameObjects. instance creates one lazily, but the
 * constructor also replaces the static instance, so a later `new` hides the earlier registry's
 * entries from instance. Add overwrites an existing name, Get returns null for unknown names, and
 * Remove and DestroyAndRemove log an error for unknown names.
 */
namespace RalveZa
{
    using System.Collections.Generic;
    using UnityEngine;

    public class SimpleGameObjectService
    {

        private static SimpleGameObjectService _instance;

        public SimpleGameObjectService()
        {
            objects = new Dictionary<string, GameObject>();
            // Each construction makes the newest object the shared instance.
            _instance = this;
        }   

        public Dictionary<string, GameObject> objects { get; set; }

        public static SimpleGameObjectService instance 
        {
            get
            {
                _instance = _instance ?? new SimpleGameObjectService();
                return _instance;
            }
        }

        public void Clear()
        {
            // The old dictionary is emptied before being replaced, so anyone holding a reference
            // to it also sees it empty.
            if( objects != null ) objects.Clear();
            objects = new Dictionary<string, GameObject>();
        }

        public void Add(string name, GameObject go)
        {
            if(objects.ContainsKey(name))
            {
                objects[name] = go;
            }
            else
            {
                objects.Add(name, go);
            }
        }

        public GameObject Get(string name)
        {
            if(objects.ContainsKey(name))
            {
                return objects[name];
            }

            return null;
        }

        public void Remove(string name)
        {
            if (objects.ContainsKey(name))
            {
                objects.Remove(name);
            }
            else
            {
                Logger.Error("SimpleGameObjectService.Remove: " + name + " not found");
            }
        }

        public void DestroyAndRemove(string name)
        {
            if (objects.ContainsKey(name))
            {
                // Object.Destroy takes effect at the end of the frame, while the entry is removed
                // at once.
                Object.Destroy(objects[name]);
                objects.Remove(name);
            }
            else
            {
                Logger.Error("SimpleGameObjectService.DestroyAndRemove: " + name + " not found");
            }
        }

        public bool CheckExist(string name) {
            return objects.ContainsKey(name);
        }
    }
}
