/*
 * Wraps the QuickPool manager so pooled objects can be spawned and returned by prefab name. It
 * adds optional reparenting after a spawn, and its identity-rotation overload forwards to the full
 * one.
 */
using QuickPool;
using UnityEngine;

namespace General.Pool
{
    public class PoolWrapper : Interfaces.IPoolWrapper
    {
        public GameObject Spawn(string prefabName, Vector3 position, Transform parent = null)
        {
            return Spawn(prefabName, position, Quaternion.identity, parent);
        }

        public GameObject Spawn(string prefabName, Vector3 position, Quaternion rotation, Transform parent = null)
        {
            GameObject gameObject = PoolsManager.Spawn(prefabName, position, rotation);

            // A null from the pool is returned before SetParent runs, so callers must check for
            // it.
            if (gameObject == null)
            {
                return null;
            }

            gameObject.transform.SetParent(parent);

            return gameObject;
        }

        public void Despawn(GameObject gameObject)
        {
            PoolsManager.Despawn(gameObject);
        }
    }
}
