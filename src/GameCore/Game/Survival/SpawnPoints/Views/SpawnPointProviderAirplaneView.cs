/*
 * Collects the active spawn point Transforms under a configured parent and sends them through the
 * binder when asked. BinderInitialize registers GetSpawnPoints on the GetSpawnPoints key, and each
 * call rescans the hierarchy and invokes that same key with the resulting array.
 */
using System.Linq;
using Engine.LBV.Interfaces;
using GameCore.Game.Survival.SpawnPoints.Enums;
using UnityEngine;

namespace GameCore.Game.Survival.SpawnPoints.Views
{
    public class SpawnPointProviderAirplaneView : MonoBehaviour, IView<ESpawnPointProviderAirplaneLogicUnit>
    {
        [SerializeField] private Transform _spawnPointsParent;

        private IBinder<ESpawnPointProviderAirplaneLogicUnit> _binder;

        private Transform[] _spawnPoints;

        public void BinderInitialize(IBinder<ESpawnPointProviderAirplaneLogicUnit> binder)
        {
            _binder = binder;

            _binder.AddListenerObject(ESpawnPointProviderAirplaneLogicUnit.GetSpawnPoints, GetSpawnPoints);
        }

        private void GetSpawnPoints(object someObject)
        {
            // GetComponentsInChildren also returns the parent's own Transform and all deeper
            // descendants, so the parent is filtered out while nested children stay; false leaves
            // out inactive objects.
            _spawnPoints = _spawnPointsParent.GetComponentsInChildren<Transform>(false).Where(t => t != _spawnPointsParent.transform).ToArray();
            _binder.InvokeEvent(ESpawnPointProviderAirplaneLogicUnit.GetSpawnPoints, _spawnPoints);
        }

        public void OnDestroy()
        {
            // The null check covers destruction before BinderInitialize ran.
            _binder?.Dispose();
        }
    }
}
