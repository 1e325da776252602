/*
 * Keeps named, empty parent GameObjects so that other code can group transforms under them by
 * name. CreateGameObject makes one at the origin for each name, and AttachObject reparents
 * transforms under it. DestroyObject returns the parent's direct children to the pool and then
 * destroys the parent. DestroyAll does this for every stored name.
 */
using System.Collections.Generic;
using System.Linq;
using General.Pool.Interfaces;
using GameCore.Game.Common.GameObjectParentStorage.Interfaces;
using UnityEngine;

namespace GameCore.Game.Common.GameObjectParentStorage.Controllers
{
    public class GameObjectParentStorage: IGameObjectParentStorage
    {
        private readonly IPoolWrapper _poolWrapper;
        private readonly IDictionary<string, GameObject> _storage;

        public GameObjectParentStorage(IPoolWrapper poolWrapper)
        {
            _poolWrapper = poolWrapper;
            _storage = new Dictionary<string, GameObject>();
        }

        public GameObject CreateGameObject(string name)
        {
            // A duplicate name logs an error and returns the existing object instead of creating a
            // second one.
            if (_storage.ContainsKey(name))
            {
                Debug.LogError($"Warning. object {name} - created. Skip create");
                return _storage[name];
            }
            
            GameObject newGameObject = new GameObject(name);
            newGameObject.transform.position = Vector3.zero;
            _storage[name] = newGameObject;
            return newGameObject;
        }

        public GameObject GetGameObject(string name)
        {
            return _storage.ContainsKey(name) ? _storage[name] : null;
        }

        public void AttachObject(string parentName, Transform transform)
        {
            if (_storage.ContainsKey(parentName))
            {
                transform.SetParent(_storage[parentName].transform);
            }
            else
            {
                Debug.LogError($"Error. Parent object {parentName} - not create. Set null parent.");
                // When no parent is stored under that name, the transform is detached to the scene
                // root rather than left under its old parent.
                transform.SetParent(null);
            }
        }
        
        public void DestroyObject(string name)
        {
            if (_storage.ContainsKey(name))
            {
                // The true flag includes inactive objects. The result also holds the parent's own
                // Transform and deeper descendants, which the parent check below skips, so only
                // direct children go back to the pool.
                Transform[] children = _storage[name].GetComponentsInChildren<Transform>(true);

                foreach (Transform child in children)
                {
                    if (child.transform.parent == _storage[name].transform)
                    {
                        _poolWrapper.Despawn(child.gameObject);
                    }
                }

                Object.Destroy(_storage[name].gameObject);
                _storage.Remove(name);
            }
        }

        public void DestroyAll()
        {
            // The keys are copied first because DestroyObject removes entries while the loop runs.
            foreach (string name in _storage.Keys.ToList())
            {
                DestroyObject(name);
            }
            
            _storage.Clear();
        }
    }
}
