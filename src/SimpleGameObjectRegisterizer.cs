/*
 * A view that registers its GameObject in the shared SimpleGameObjectService under the object's
 * name when it starts, and removes that entry when destroyed. Objects with the same name overwrite
 * each other's entry.
 */
namespace RalveZa
{
    using strange.extensions.mediation.impl;

    public class SimpleGameObjectRegisterizer : View
    {
        protected override void Start()
        {
            base.Start();
            SimpleGameObjectService.instance.Add(base.gameObject.name, base.gameObject);
        }

        protected override void OnDestroy()
        {
            // If another object already removed this name, Remove logs an error rather than
            // throwing.
            SimpleGameObjectService.instance.Remove(base.gameObject.name);
            base.OnDestroy();
        }
    }
}
