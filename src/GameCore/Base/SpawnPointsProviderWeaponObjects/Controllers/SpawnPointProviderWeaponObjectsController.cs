/*
 * Logic half of the weapon spawn-point provider. It raises the GetSpawnPoints event through the
 * binder, and when a Transform array arrives on that event it wraps each transform, with its name,
 * as a SpawnPointInfo for callers of GetAllSpawnPoints. BinderInitialize must run before
 * Initialize, because Initialize uses the stored binder.
 */
using System.Collections.Generic;
using GameCore.Base.SpawnPointsProviderWeaponObjects.Enums;
using GameCore.Base.SpawnPointsProviderWeaponObjects.Interfaces;
using Engine.LBV.Interfaces;
using UnityEngine;

namespace GameCore.Base.SpawnPointsProviderWeaponObjects.Controllers
{
    public class SpawnPointProviderWeaponObjectsController : ISpawnPointProviderWeaponObjects, ILogic<ESpawnPointProviderWeaponObjectsLogicUnit>
    {
        private Transform[] _spawnPoints;
        private SpawnPointInfo[] _spawnPointsInfo;
        private IBinder<ESpawnPointProviderWeaponObjectsLogicUnit> _binder;

        public void BinderInitialize(IBinder<ESpawnPointProviderWeaponObjectsLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(ESpawnPointProviderWeaponObjectsLogicUnit.GetSpawnPoints, SetSpawnPoints);
        }

        public void Initialize()
        {
            _binder.InvokeEvent(ESpawnPointProviderWeaponObjectsLogicUnit.GetSpawnPoints, null);
        }

        /// <summary>
        /// The payload is cast with as, so anything other than a Transform array becomes null and
        /// the Length read below throws.
        /// </summary>
        private void SetSpawnPoints(object someObject)
        {
            _spawnPoints = someObject as Transform[];

            _spawnPointsInfo = new SpawnPointInfo[_spawnPoints.Length];

            for (int i = 0; i < _spawnPoints.Length; i++)
            {
                _spawnPointsInfo[i] = new SpawnPointInfo(_spawnPoints[i], _spawnPoints[i].name);
            }
        }

        public IEnumerable<SpawnPointInfo> GetAllSpawnPoints()
        {
            // Returns null until spawn points have been received.
            return _spawnPointsInfo;
        }
    }
}
