/*
 * Declares a registry from string ids to GameObjects, with lookup, registration, deletion, an
 * existence check and predicate search.
 */
using UnityEngine;

namespace RalveZa
{
    public interface ITriggerIDService
    {
        GameObject GetWidgetByID(string id);
        void RegisterTriggerID(string id, GameObject go, bool ignoreAlreadyRegistered = true);
        void DeleteID(string id);
        bool DoesIDExist(string id);
        bool FindId(System.Predicate<string> match);
    }
}
