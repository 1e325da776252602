/*
 * Collects the active landing area spawn point Transforms under a configured parent and sends them
 * through the binder on request. Each call to GetSpawnPoints rescans the hierarchy and invokes the
 * same key with the array that SpawnPointProviderLandingAreaController expects as its payload.
 */
using System.Linq;
using Engine.LBV.Interfaces;
using GameCore.Game.Survival.SpawnPoints.Enums;
using UnityEngine;

namespace GameCore.Game.Survival.SpawnPoints.Views
{
    public class SpawnPointProviderLandingAreaView : MonoBehaviour, IView<ESpawnPointProviderLandingAreaLogicUnit>
    {
        [SerializeField] private Transform _spawnPointsParent;

        private IBinder<ESpawnPointProviderLandingAreaLogicUnit> _binder;

        private Transform[] _spawnPoints;

        public void BinderInitialize(IBinder<ESpawnPointProviderLandingAreaLogicUnit> binder)
        {
            _binder = binder;

            _binder.AddListenerObject(ESpawnPointProviderLandingAreaLogicUnit.GetSpawnPoints, GetSpawnPoints);
        }

        private void GetSpawnPoints(object someObject)
        {
            // GetComponentsInChildren also returns the parent's own Transform and all deeper
            // descendants, so the parent is filtered out; false leaves out inactive objects.
            _spawnPoints = _spawnPointsParent.GetComponentsInChildren<Transform>(false).Where(t => t != _spawnPointsParent.transform).ToArray();
            _binder.InvokeEvent(ESpawnPointProviderLandingAreaLogicUnit.GetSpawnPoints, _spawnPoints);
        }

        public void OnDestroy()
        {
            // The null check covers destruction before BinderInitialize ran.
            _binder?.Dispose();
        }
    }
}
