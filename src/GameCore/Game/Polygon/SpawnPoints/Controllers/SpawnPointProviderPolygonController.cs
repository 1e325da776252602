/*
 * Stores the polygon map's spawn points as they arrive through a binder, and answers queries about
 * them. BinderInitialize must run before Initialize. It registers one listener per logic unit, and
 * each listener casts and stores the object it receives. Initialize then raises GetPoints. Every
 * getter returns its stored field as is, so each stays null until its unit has arrived. Random
 * picks use UnityEngine.Random.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Engine.LBV.Interfaces;
using GameCore.Game.Common.Characters.CharacterStorage.Interfaces;
using GameCore.Game.Polygon.SpawnPoints.Enums;
using GameCore.Game.Polygon.SpawnPoints.Interfaces;
using UnityEngine;

namespace GameCore.Game.Polygon.SpawnPoints.Controllers
{
    public class SpawnPointProviderPolygonController : ISpawnPointProviderPolygon, ILogic<ESpawnPointProviderPolygonLogicUnit>
    {
        private readonly ICharactersStorage _charactersStorage;
        
        private SpawnPointInfo _playerPoint;
        private IList<SpawnPointInfo> _dropItemsPoints;
        private IList<SpawnPointInfo> _areaPoints;
        private IList<SpawnPointInfo> _standPoints;
        private IList<IList<KeyValuePair<SpawnPointInfo, SpawnPointInfo>>> _wayPointsGroups;

        private IBinder<ESpawnPointProviderPolygonLogicUnit> _binder;
        
        public SpawnPointProviderPolygonController(ICharactersStorage charactersStorage)
        {
            _charactersStorage = charactersStorage;
        }
        
        /// <summary>
        /// Each listener replaces its field entirely, so a later send overwrites the earlier
        /// points.
        /// </summary>
        public void BinderInitialize(IBinder<ESpawnPointProviderPolygonLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(ESpawnPointProviderPolygonLogicUnit.SendPlayerPointFromView, (someObject) =>
            {
                _playerPoint = (SpawnPointInfo) someObject;
            });
            _binder.AddListenerObject(ESpawnPointProviderPolygonLogicUnit.SendDropItemsPointsFromView, (someObject) =>
            {
                _dropItemsPoints = (IList<SpawnPointInfo>)someObject;
            });
            _binder.AddListenerObject(ESpawnPointProviderPolygonLogicUnit.SendAreaPointsFromView, (someObject) =>
            {
                _areaPoints = (IList<SpawnPointInfo>)someObject;
            });
            _binder.AddListenerObject(ESpawnPointProviderPolygonLogicUnit.SendStandPointsFromView, (someObject) =>
            {
                _standPoints = (IList<SpawnPointInfo>)someObject;
            });
            _binder.AddListenerObject(ESpawnPointProviderPolygonLogicUnit.SendWayGroupsPointsFromView, (someObject) =>
            {
                _wayPointsGroups = (IList<IList<KeyValuePair<SpawnPointInfo, SpawnPointInfo>>>)someObject;
            });
        }
        
        public void Initialize()
        {
            _binder.InvokeEvent(ESpawnPointProviderPolygonLogicUnit.GetPoints, null);
        }
        
        public SpawnPointInfo GetPlayerPoint()
        {
            return _playerPoint;
        }

        /// <summary>
        /// Range with int arguments excludes the maximum, so the index is always valid. An empty
        /// list throws.
        /// </summary>
        public SpawnPointInfo GetRandomAreaPoint()
        {
            return _areaPoints[UnityEngine.Random.Range(0, _areaPoints.Count)];
        }

        /// <summary>
        /// Scores each stand point by its distance to the nearest living character. For example,
        /// with minDistance 10, a point with nearest distance 12 qualifies and one with 5 does not.
        /// Any qualifying point may be returned. If none qualify, the point with the largest
        /// nearest distance wins. An empty stand list returns null when characters are alive.
        /// </summary>
        public SpawnPointInfo GetFreeStandPoint(float minDistance)
        {
            // Where is deferred, so Count and each Min call enumerate GetCharacters again.
            var alivePlayers = _charactersStorage.GetCharacters().Where(c => c.Model.IsLive);
            SpawnPointInfo result;
            
            if (alivePlayers.Count() == 0)
            {
                // если игроков нет, возвращаем любую точку
                result = _standPoints[UnityEngine.Random.Range(0, _standPoints.Count)];
            }
            else
            {
                // получаем массив точек с расстоянием до каждого игрока скольжения не менее minDistance.
                var pointsWithMinDiffMoreMinDistance = _standPoints.Where(s => alivePlayers.Min(c => Vector3.Distance(c.Model.Position, s.Position)) >= minDistance).ToArray();

                if (pointsWithMinDiffMoreMinDistance.Length > 0)
                {
                    // затем перемешиваем его (задача не выбрать точку, где однозначно пройдет бой) и отдаем первую сторону скольжения.
                    result = pointsWithMinDiffMoreMinDistance.OrderBy(s => UnityEngine.Random.value).FirstOrDefault();
                }
                else
                {
                    // если ни одна из сторон скольжения не имеет расстояни более minDistance, выбираем самую дальнию сторону актива
                    result = _standPoints.OrderByDescending(s => alivePlayers.Min(p => Vector3.Distance(p.Model.Position, s.Position))).FirstOrDefault();
                }
            }
            
            return result;
        }

        public IList<SpawnPointInfo> GetAllDropItemsPoints()
        {
            return _dropItemsPoints;
        }

        public IList<SpawnPointInfo> GetAllAreaPoints()
        {
            return _areaPoints;
        }
        
        public IList<SpawnPointInfo> GetAllStandPoints()
        {
            return _standPoints;
        }

        public IList<IList<KeyValuePair<SpawnPointInfo, SpawnPointInfo>>> GetAllWayPointsGroups()
        {
            return _wayPointsGroups;
        }

        /// <summary>
        /// Swaps each index with a random index anywhere in the array, in place.
        /// </summary>
        private void Shuffle<T>(T[] array)
        {
            for (var i = 0; i < array.Length; i++)
            {
                int random = UnityEngine.Random.Range(0, array.Length);
                T temp = array[i];
                array[i] = array[random];
                array[random] = temp;
            }
        }
    }
}
