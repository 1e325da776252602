/*
 * Holds the airplane route points and answers random, farthest and by-id queries. BinderInitialize
 * must run before Initialize, which fires GetSpawnPoints; the listener SetSpawnPoints then
 * receives the Transform array. Each transform is wrapped with its name as id, then the list is
 * shuffled. Until SetSpawnPoints has run the info array is null, so every query before then
 * throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Engine.LBV.Interfaces;
using GameCore.Game.Survival.SpawnPoints.Enums;
using GameCore.Game.Survival.SpawnPoints.Interfaces;
using UnityEngine;
using Random = UnityEngine.Random;

namespace GameCore.Game.Survival.SpawnPoints.Controllers
{
    public class SpawnPointProviderAirplaneController : ISpawnPointProviderAirplane, ILogic<ESpawnPointProviderAirplaneLogicUnit>
    {
        private Transform[] _spawnPoints;
        private SpawnPointInfo[] _spawnPointsInfo;
        private IBinder<ESpawnPointProviderAirplaneLogicUnit> _binder;

        public SpawnPointProviderAirplaneController()
        {
        }

        public void BinderInitialize(IBinder<ESpawnPointProviderAirplaneLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(ESpawnPointProviderAirplaneLogicUnit.GetSpawnPoints, SetSpawnPoints);
        }

        public void Initialize()
        {
            _binder.InvokeEvent(ESpawnPointProviderAirplaneLogicUnit.GetSpawnPoints);
        }

        private void SetSpawnPoints(object someObject)
        {
            // The payload must be a Transform[]; the as cast yields null for any other type.
            _spawnPoints = someObject as Transform[];
            _spawnPointsInfo = new SpawnPointInfo[_spawnPoints.Length];
            for (int i = 0; i < _spawnPoints.Length; i++)
            {
                // The id is the transform's name, so GetSpawnPointById returns the first of any
                // points sharing a name.
                _spawnPointsInfo[i] = new SpawnPointInfo(_spawnPoints[i], _spawnPoints[i].name);
            }

            Shuffle(_spawnPointsInfo);
        }

        public SpawnPointInfo GetRandomAirplaneSpawnPoint()
        {
            // Unity's integer Random.Range excludes the upper bound, so the index runs from 0 to
            // Length - 1.
            return _spawnPointsInfo[Random.Range(0, _spawnPointsInfo.Length)];
        }

        public SpawnPointInfo GetFarAirplaneSpawnPoint(Vector3 position)
        {
            // Squared distance ranks points the same as distance without a square root. For
            // example, from the origin, points at distances 3 and 5 give 9 and 25, so the 25 point
            // wins. OrderByDescending is stable, so ties go to the earlier point in the shuffled
            // order.
            var farthestPoint = _spawnPointsInfo.OrderByDescending(s => (s.Position - position).sqrMagnitude).FirstOrDefault();

            return farthestPoint;
        }

        public SpawnPointInfo GetSpawnPointById(string id)
        {
            return _spawnPointsInfo.FirstOrDefault(s => s.Id == id);
        }

        public IEnumerable<SpawnPointInfo> GetAllSpawnPoints()
        {
            // Returns the internal array itself, so a caller that casts it back to an array can
            // reorder the stored points.
            return _spawnPointsInfo;
        }

        /// <summary>
        /// Swaps each index in place with a random index drawn from the whole array.
        /// </summary>
        private void Shuffle<T>(T[] array)
        {
            for (var i = 0; i < array.Length; i++)
            {
                var j = Random.Range(0, array.Length);
                var temp = array[i];
                array[i] = array[j];
                array[j] = temp;
            }
        }
    }
}
