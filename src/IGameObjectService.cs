using UnityEngine;

namespace RalveZa
{
	/// <summary>
	/// Creates, looks up and destroys the game object that shows each model; creation and
	/// destruction run as coroutines.
	/// </summary>
	public interface IGameObjectService<T> where T : IModel
	{
		void Init();

		GameObject GetGameObject(T key);

		System.Collections.IEnumerator CreateNewGameObject(CreateGameObjectRequest<T> request);

		System.Collections.IEnumerator DestroyGameObject(T key);

		System.Collections.IEnumerator Clear();
	}
}
