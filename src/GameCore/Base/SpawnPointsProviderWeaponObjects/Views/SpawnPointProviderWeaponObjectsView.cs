/*
 * Scene-side half of the weapon spawn-point provider: when the GetSpawnPoints event fires, it
 * gathers the transforms under a configured parent and sends them back through the binder on the
 * same event.
 */
using System.Linq;
using GameCore.Base.SpawnPointsProviderWeaponObjects.Enums;
using Engine.LBV.Interfaces;
using UnityEngine;

namespace GameCore.Base.SpawnPointsProviderWeaponObjects.Views
{
    public class SpawnPointProviderWeaponObjectsView : MonoBehaviour, IView<ESpawnPointProviderWeaponObjectsLogicUnit>
    {
        [SerializeField] private Transform _spawnPointsParent;

        private Transform[] _spawnPoints;
        private IBinder<ESpawnPointProviderWeaponObjectsLogicUnit> _binder;

        public void BinderInitialize(IBinder<ESpawnPointProviderWeaponObjectsLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(ESpawnPointProviderWeaponObjectsLogicUnit.GetSpawnPoints, GetSpawnPoints);
        }

        private void GetSpawnPoints(object someObject)
        {
            // GetComponentsInChildren returns the parent itself plus all nested descendants and
            // skips inactive ones, so the parent is filtered out. Every active descendant becomes
            // a spawn point, not only the direct children.
            _spawnPoints = _spawnPointsParent.GetComponentsInChildren<Transform>(false)
                .Where(t => t != _spawnPointsParent.transform).ToArray();

            _binder.InvokeEvent(ESpawnPointProviderWeaponObjectsLogicUnit.GetSpawnPoints, _spawnPoints);
        }

        public void OnDestroy()
        {
            // Disposes the shared binder when the view is destroyed.
            _binder?.Dispose();
        }
    }
}
