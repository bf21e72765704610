using System;
using System.Collections.Generic;
using RalveZa;
using UnityEngine;

namespace RalveZa
{
    /// <summary>
    /// Service for creating gameObjects that are simple and dont require a game so much as a value is populated
    /// and sent to a backing component of some kind.
    /// Pretty much the nicer lazy way of storing go's in the correct depth order and making sure they are cleaned up
    /// after we are gone.
    /// </summary>
    public interface ISimpleGameObjectService
    {
        /// <summary>
        /// Objects are keyed by name, so adding a name that already exists clashes with the stored
        /// entry.
        /// </summary>
        Dictionary<String, GameObject> objects { get; set; }
        void Clear();
        void Add(String name, GameObject go);
        GameObject Get(String name);
        /// <summary>
        /// Remove only forgets the object; DestroyAndRemove also destroys it.
        /// </summary>
        void Remove(string name);
        void DestroyAndRemove(string name);
        /// <summary>
        /// Call before Get to avoid looking up a name that does not exist.
        /// </summary>
        bool CheckExist(string name);
    }
}
