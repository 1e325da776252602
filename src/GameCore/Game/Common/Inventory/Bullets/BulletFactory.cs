/*
 * Produces bullets by spawning a pooled GameObject by name, taking its IBullet component and
 * attaching it under the shared bullets parent so spawned bullets are grouped in one place.
 */
using System;
using General.Pool.Interfaces;
using GameCore.Game.Common.GameObjectParentStorage.Interfaces;
using UnityEngine;

using Object = UnityEngine.Object;
using GameCore.Game.Common.Inventory.Bullets.Interfaces;



namespace GameCore.Game.Common.Inventory.Bullets {
    public class BulletFactory : IBulletFactory
    {
        private readonly IPoolWrapper _poolWrapper;
        private readonly IGameObjectParentStorage _gameObjectParentStorage;

        public BulletFactory(IPoolWrapper poolWrapper, IGameObjectParentStorage gameObjectParentStorage)
        {
            _poolWrapper = poolWrapper;
            _gameObjectParentStorage = gameObjectParentStorage;
        }

        public IBullet CreateBullet(string bulletName)
        {
            // Spawned at the origin with no rotation; the bullet's InitializationView later moves
            // and aims it at the shot.
            var bulletGameObject = _poolWrapper.Spawn(bulletName, Vector3.zero, null);
            // The as-cast yields null when the prefab has no IBullet component, yet the object is
            // still spawned and re-parented.
            var bullet = bulletGameObject.GetComponent(typeof(IBullet)) as IBullet;
            _gameObjectParentStorage.AttachObject("_BulletsParent", bulletGameObject.transform);

            return bullet;
        }
    }
}
