/*
 * A Unity view that, when the logic side requests it through the binder, turns scene transforms
 * into SpawnPointInfo records (position, rotation, name) and sends each group back as a separate
 * binder event. BinderInitialize registers GetPoints as the listener for the GetPoints unit.
 * GetPoints then collects one player point, the drop-item, area and stand points under their
 * parent objects, and the start/finish pairs of each way group, and emits five Send events. Awake
 * must have created the lists first. The lists are only appended to, so each request adds to what
 * earlier requests collected.
 */
using System.Collections.Generic;
using System.Linq;
using Engine.LBV.Interfaces;
using UnityEngine;
using GameCore.Game.Polygon.SpawnPoints.Enums;
using General.Interfaces;

namespace GameCore.Game.Polygon.SpawnPoints.Views
{
    /// <summary>
    /// Точки бота в режиме "полигон"
    /// </summary>
    public class SpawnPointProviderPolygonView : MonoBehaviour, IView<ESpawnPointProviderPolygonLogicUnit>
    {
        /// <summary>
        /// Scene references assigned in the inspector. Each parent's child transforms are the
        /// points of that kind.
        /// </summary>
        [SerializeField] private GameObject _spawnPointForPlayer = null;
        [SerializeField] private GameObject _spawnPointsDropItemsParent = null;
        [SerializeField] private GameObject _spawnPointsAreaParent = null;
        [SerializeField] private GameObject _spawnPointsStandParent = null;
        /// <summary>
        /// Way groups. Each group holds start/finish object pairs rather than a parent of children.
        /// </summary>
        [SerializeField] private BotsGroupWayPoints[] _spawnPointsGroupsForWay = null;
        
        private SpawnPointInfo _playerPoint;
        private IList<SpawnPointInfo> _dropItemsPoints;
        private IList<SpawnPointInfo> _areaPoints;
        private IList<SpawnPointInfo> _standPoints;
        /// <summary>
        /// One inner list per way group, in inspector order. Each entry pairs a start point (Key)
        /// with its finish point (Value).
        /// </summary>
        private IList<IList<KeyValuePair<SpawnPointInfo, SpawnPointInfo>>> _wayGroupsPoints;

        private IBinder<ESpawnPointProviderPolygonLogicUnit> _binder;
        
        private void Awake()
        {
            _dropItemsPoints = new List<SpawnPointInfo>();
            _areaPoints = new List<SpawnPointInfo>();
            _standPoints = new List<SpawnPointInfo>();
            _wayGroupsPoints = new List<IList<KeyValuePair<SpawnPointInfo, SpawnPointInfo>>>();
        }
        
        /// <summary>
        /// GetPoints only runs when the logic invokes the GetPoints unit on this binder, so this
        /// must be called before that request.
        /// </summary>
        public void BinderInitialize(IBinder<ESpawnPointProviderPolygonLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(ESpawnPointProviderPolygonLogicUnit.GetPoints, GetPoints);
        }

        /// <summary>
        /// Вызывается на логике, чтобы получить точки респаунов
        /// </summary>
        private void GetPoints(object someObject)
        {
            _playerPoint = new SpawnPointInfo(_spawnPointForPlayer.transform.position, _spawnPointForPlayer.transform.rotation, _spawnPointForPlayer.name);
            
            // GetComponentsInChildren also returns the parent's own Transform, so it is filtered
            // out. Passing false skips inactive objects, and nested descendants at any depth are
            // included.
            var dropItemsPoints = _spawnPointsDropItemsParent.GetComponentsInChildren<Transform>(false)
                                                   .Where(t => t != _spawnPointsDropItemsParent.transform);
            foreach (var dropItemsPoint in dropItemsPoints)
            {
                _dropItemsPoints.Add(new SpawnPointInfo(dropItemsPoint.position, 
                                                        dropItemsPoint.rotation, 
                                                        dropItemsPoint.name));
            }

            var areaPoints = _spawnPointsAreaParent.GetComponentsInChildren<Transform>(false)
                                                   .Where(t => t != _spawnPointsAreaParent.transform);
            foreach (var areaPoint in areaPoints)
            {
                _areaPoints.Add(new SpawnPointInfo(areaPoint.position,
                                                   areaPoint.rotation,
                                                   areaPoint.name));
            }
            
            var standPoints = _spawnPointsStandParent.GetComponentsInChildren<Transform>(false)
                                                   .Where(t => t != _spawnPointsStandParent.transform);
            foreach (var standPoint in standPoints)
            {
                _standPoints.Add(new SpawnPointInfo(standPoint.position,
                                                    standPoint.rotation,
                                                    standPoint.name));
            }
            
            // Way points come straight from each pair's StartPoint and FinishPoint objects, so
            // their active state is not checked.
            foreach(var spawnGroup in _spawnPointsGroupsForWay)
            {
                var pointsList = new List<KeyValuePair<SpawnPointInfo, SpawnPointInfo>>();
                foreach(var spawnPointsPair in spawnGroup.SpawnPointsPairs)
                {
                    var stratPointInfo = new SpawnPointInfo(spawnPointsPair.StartPoint.transform.position, 
                                                            spawnPointsPair.StartPoint.transform.rotation, 
                                                            spawnPointsPair.StartPoint.name);
                    
                    var finishPointInfo = new SpawnPointInfo(spawnPointsPair.FinishPoint.transform.position,
                                                             spawnPointsPair.FinishPoint.transform.rotation,
                                                             spawnPointsPair.FinishPoint.name);

                    pointsList.Add(new KeyValuePair<SpawnPointInfo, SpawnPointInfo>(stratPointInfo, finishPointInfo));
                }
                
                _wayGroupsPoints.Add(pointsList);
            }
            
            // Points are sent in a fixed order: player point, drop items, area, stand, then way
            // groups. The lists themselves are passed, not copies made here.
            _binder.InvokeEvent(ESpawnPointProviderPolygonLogicUnit.SendPlayerPointFromView, _playerPoint);
            _binder.InvokeEvent(ESpawnPointProviderPolygonLogicUnit.SendDropItemsPointsFromView, _dropItemsPoints);
            _binder.InvokeEvent(ESpawnPointProviderPolygonLogicUnit.SendAreaPointsFromView, _areaPoints);
            _binder.InvokeEvent(ESpawnPointProviderPolygonLogicUnit.SendStandPointsFromView, _standPoints);
            _binder.InvokeEvent(ESpawnPointProviderPolygonLogicUnit.SendWayGroupsPointsFromView, _wayGroupsPoints);
        }

        /// <summary>
        /// The null check covers destruction before BinderInitialize was called.
        /// </summary>
        public void OnDestroy()
        {
            _binder?.Dispose();
        }
    }
}
