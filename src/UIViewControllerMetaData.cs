using UnityEngine;
using System;


namespace RalveZa
{
    /// <summary>
    /// we might need more things in here, like the analytics names, etc, but for now
    /// it's just the name and the game object as were required previously
    /// </summary>
    [System.Serializable]
    public class UIViewControllerMetaData
    {
        public string name;
        public string route;
        public Component view;
        public BasePresentableView presentable;

        public Transform viewPrefab;

        /// <summary>
        /// Android has its own back-button setting, separate from the general one.
        /// </summary>
        public EBackButtonFunc backButtonFunc;
        public EBackButtonFunc androidBackButtonFunc;

        /// <summary>
        /// A key for the back button's label text.
        /// </summary>
        public string backButtonKey = "BACK";
    }
}
