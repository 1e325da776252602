/*
 * Creates, looks up and destroys GameObjects by name, and attaches transforms under a named
 * parent.
 */
using UnityEngine;

namespace GameCore.Game.Common.GameObjectParentStorage.Interfaces
{
	public interface IGameObjectParentStorage
	{
		GameObject CreateGameObject(string name);
		GameObject GetGameObject(string name);
		void AttachObject(string parentName, Transform transform);
		void DestroyObject(string name);
		void DestroyAll();
	}
}
