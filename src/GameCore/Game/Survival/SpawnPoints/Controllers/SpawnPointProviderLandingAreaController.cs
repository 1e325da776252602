/*
 * Supplies landing area spawn points, preferring points that lie farther than a given distance
 * from every character in the character storage. The points arrive as a Transform array through
 * the binder, so BinderInitialize must run before Initialize, and every query needs SetSpawnPoints
 * to have stored that array. Each point is wrapped in a SpawnPointInfo and the array is shuffled
 * once. After that, queries either pick at random or build a candidate list in
 * GetFreeSpawnPointInternal, which is topped up to the requested count when too few points are far
 * enough from the characters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Engine.LBV.Interfaces;
using GameCore.Game.Common.Characters.CharacterStorage.Interfaces;
using GameCore.Game.Survival.SpawnPoints.Enums;
using GameCore.Game.Survival.SpawnPoints.Interfaces;
using UnityEngine;

namespace GameCore.Game.Survival.SpawnPoints.Controllers
{
    public class SpawnPointProviderLandingAreaController: ISpawnPointProviderLandingArea
    {
        private readonly ICharactersStorage _charactersStorage;
        /// <summary>
        /// Raw Transforms as received; _spawnPointsInfo holds the same points wrapped and shuffled,
        /// and it is the array every query reads.
        /// </summary>
        private Transform[] _spawnPoints;
        private SpawnPointInfo[] _spawnPointsInfo;

        private IBinder<ESpawnPointProviderLandingAreaLogicUnit> _binder;

        public SpawnPointProviderLandingAreaController(ICharactersStorage charactersStorage)
        {
            _charactersStorage = charactersStorage;
        }

        #region ApplicationControllerEntity

        public void BinderInitialize(IBinder<ESpawnPointProviderLandingAreaLogicUnit> binder)
        {
            _binder = binder;
            // Registers SetSpawnPoints as the receiver for this key, so the array is stored when
            // the request sent by Initialize is answered.
            _binder.AddListenerObject(ESpawnPointProviderLandingAreaLogicUnit.GetSpawnPoints, SetSpawnPoints);
        }

        public void Initialize()
        {
            // Sends the request with no payload; until SetSpawnPoints has run, _spawnPointsInfo is
            // null and every query throws.
            _binder.InvokeEvent(ESpawnPointProviderLandingAreaLogicUnit.GetSpawnPoints, null);
        }

        private void SetSpawnPoints(object someObject)
        {
            // The payload must be a Transform array: anything else makes the cast yield null, and
            // the Length read below then throws.
            _spawnPoints = someObject as Transform[];
            _spawnPointsInfo = new SpawnPointInfo[_spawnPoints.Length];
            for (int i = 0; i < _spawnPoints.Length; i++)
            {
                _spawnPointsInfo[i] = new SpawnPointInfo(_spawnPoints[i], _spawnPoints[i].name);
            }

            // Shuffling once here makes the stored order random, and GetAllSpawnPoints returns
            // that order too.
            Shuffle(_spawnPointsInfo);
        }

        #endregion

        public SpawnPointInfo GetRandomSpawnPoint()
        {
            // Integer Random.Range excludes its upper bound, so any index from 0 to Length-1 can
            // come back; with no points, index 0 is out of range.
            return _spawnPointsInfo[UnityEngine.Random.Range(0, _spawnPointsInfo.Length)];
        }

        public SpawnPointInfo GetRandomFreeSpawnPoint(float minDistance)
        {
            // Only one point is asked for, but the list can hold every free point, so this pick is
            // random among all of them; with no characters the list holds exactly one point.
            var freeSpawnPoints = GetFreeSpawnPointInternal(1, minDistance);
            return freeSpawnPoints[UnityEngine.Random.Range(0, freeSpawnPoints.Count)];
        }

        public IEnumerable<SpawnPointInfo> GetRandomFreeSpawnPoints(int count, float minDistance)
        {
            // The list may hold more than count free points; shuffling before Take returns a
            // random subset, e.g. 6 free points and count 2 give two of those six.
            var freeSpawnPoints = GetFreeSpawnPointInternal(count, minDistance).ToArray();
            Shuffle(freeSpawnPoints);
            return freeSpawnPoints.Take(count);
        }

        public IEnumerable<SpawnPointInfo> GetAllSpawnPoints()
        {
            // Returns the stored array itself, in its shuffled order.
            return _spawnPointsInfo;
        }

        private List<SpawnPointInfo> GetFreeSpawnPointInternal(int count, float minDistance)
        {
            // Asking for more points than exist fails outright, e.g. count 5 with 4 points throws.
            if (_spawnPointsInfo.Length < count)
            {
                throw new Exception($"Impossible to take {count} spawn points.");
            }

            var freeSpawnPoint = new List<SpawnPointInfo>(count);

            // With no characters this scan is skipped and the circular fill below supplies every
            // point.
            if (_charactersStorage.CharactersCount > 0)
            {
                var players = _charactersStorage.GetCharacters();
                foreach (var spawnPoint in _spawnPointsInfo)
                {
                    var min = float.MaxValue;
                    foreach (var player in players)
                    {
                        // Squared distances are compared with minDistance squared, so no square
                        // root is taken: minDistance 10 keeps a point only if its nearest
                        // character is more than 100 squared units away.
                        var dist = (player.Position - spawnPoint.Position).sqrMagnitude;
                        if (min > dist)
                        {
                            min = dist;
                        }
                    }
                    if (min > minDistance * minDistance)
                    {
                        // Every qualifying point is added, not just count of them.
                        freeSpawnPoint.Add(spawnPoint);
                    }
                }

                if (freeSpawnPoint.Count < count)
                {
                    // Ranks all points by the squared distance to their nearest character,
                    // farthest first, so a shortfall is filled with the points least crowded by
                    // characters.
                    var otherSpawnPoints = _spawnPointsInfo.OrderByDescending(s => players.Min(p => (p.Position - s.Position).sqrMagnitude));

                    foreach (var otherSpawnPoint in otherSpawnPoints)
                    {
                        if (freeSpawnPoint.Count >= count)
                        {
                            break;
                        }

                        // IndexOf skips points already taken, so no point is added twice.
                        if (freeSpawnPoint.IndexOf(otherSpawnPoint) < 0)
                        {
                            freeSpawnPoint.Add(otherSpawnPoint);
                        }
                    }
                }
            }

            // Fills whatever shortfall is left; with no characters that is the whole count.
            if (freeSpawnPoint.Count < count)
            {
                // Walks the array circularly from a random start, e.g. 5 points and start 3 visit
                // indexes 3, 4, 0, 1, 2, stopping once count is reached.
                var start = UnityEngine.Random.Range(0, _spawnPointsInfo.Length);
                for (var i = 0;  i < _spawnPointsInfo.Length && freeSpawnPoint.Count < count; i++)
                {
                    var spawnPointInfo = _spawnPointsInfo[(start + i) % _spawnPointsInfo.Length];
                    if (freeSpawnPoint.IndexOf(spawnPointInfo) < 0)
                    {
                        freeSpawnPoint.Add(spawnPointInfo);
                    }
                }
            }

            return freeSpawnPoint;
        }

        //Изменение порядка в случайном массиве
        private void Shuffle<T>(T[] array)
        {
            for (int t = 0; t < array.Length; t++)
            {
                // Each position is swapped with a random index anywhere in the array, including
                // itself.
                var r = UnityEngine.Random.Range(0, array.Length);
                var tmp = array[t];
                array[t] = array[r];
                array[r] = tmp;
            }
        }
    }
}
