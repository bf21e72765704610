/*
 * Instantiates a loot pickup from a prefab under a container, places it, registers it and then
 * waits for its start animation. The created object is stored on the request before the animation
 * plays, so the caller already has it while the animation runs.
 */
namespace RalveZa
{
    using System.Collections;
    using UnityEngine;

    public class LootGameObjectService : GameObjectService<LootModel>
    {
        public GameObject lootPrefab;

        [SerializeField]
        private Transform m_lootContainer;

        public override IEnumerator CreateNewGameObject(CreateGameObjectRequest<LootModel> request)
        {
            GameObject lootGameObject = (GameObject)Instantiate(lootPrefab);
            lootGameObject.transform.parent = m_lootContainer;
            lootGameObject.SetActive(request.initialVisibility);
            // The position from the request is applied in world space, after parenting.
            lootGameObject.transform.position = request.initialPosition;
            // Only the rotation is copied from the prefab.
            lootGameObject.transform.localRotation = lootPrefab.transform.localRotation;
            request.createdGameObject = this.AddGameObject(request.modelInstance, lootGameObject);

            var lootPickupView = lootGameObject.GetComponent<LootPickupView>();
            yield return StartCoroutine(lootPickupView.PlayStartAnimationCoroutine());
        }
    }
}
