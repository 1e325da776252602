/*
 * Spawns GameObjects by prefab name at a position, optionally rotated and parented (parent
 * defaults to null), and despawns them.
 */
using UnityEngine;

namespace General.Pool.Interfaces
{
    #region

    #endregion

    public interface IPoolWrapper
    {
        GameObject Spawn(string prefabName, Vector3 position, Transform parent = null);

        GameObject Spawn(string prefabName, Vector3 position, Quaternion rotation, Transform parent = null);

        void Despawn(GameObject gameObject);
    }
}
