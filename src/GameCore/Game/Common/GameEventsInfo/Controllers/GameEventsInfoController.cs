/*
 * Shows a short feed of game event rows built from pooled prefab instances. LoadGameEventIcons
 * must run first, caching one sprite per EGameEvent. DrawEvent looks up the icon, spawns a row
 * from the pool and hands it the pool, the data and a despawn callback. It then records the row in
 * _spawnedQueue and sends ShowInfoRow so the view reparents it. Each row leaves the list through
 * RemoveRowView when it despawns, whether that happens through its own timer, eviction here or
 * ClearAll.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Engine.Extensions.Unity.UnityResourceProviders.Interfaces;
using Engine.LBV.Interfaces;
using GameCore.Game.Common.GameEventsInfo.Data;
using General.Pool.Interfaces;
using GameCore.Game.Common.GameEventsInfo.Views;
using UnityEngine;
using EGameEventType = GameCore.Enums.EGameEvent;

namespace GameCore.Game.Common.GameEventsInfo.Controllers
{
    public class GameEventsInfoController: Interfaces.IGameEventsInfoController, ILogic<Enums.EGameEventsInfoLogicUnit>
    {
        /// <summary>
        /// When four rows are listed, drawing another first despawns the earliest-added row that is
        /// still active.
        /// </summary>
        private const int MaxEventsInQueue = 4;
        private const string GameEventIconsPathFormat = "GameEventsInfoIcons/{0}";
        private const string GameEventsRowPrefabName = "GameEventsInfoRow";
        
        private IBinder<Enums.EGameEventsInfoLogicUnit> _binder;
        private readonly IPoolWrapper _poolWrapper;
        private readonly IUnityResourceProvider _resourceProvider;

        private readonly IDictionary<EGameEventType, Sprite> _gameEventIcons;
        private readonly IList<GameEventsInfoRowView> _spawnedQueue;

        public GameEventsInfoController(IPoolWrapper poolWrapper, IUnityResourceProvider resourceProvider)
        {
            _poolWrapper = poolWrapper;
            _resourceProvider = resourceProvider;
            _gameEventIcons = new Dictionary<EGameEventType, Sprite>();
            _spawnedQueue = new List<GameEventsInfoRowView>();
        }

        public void BinderInitialize(IBinder<Enums.EGameEventsInfoLogicUnit> binder)
        {
            _binder = binder;
        }

        public void LoadGameEventIcons()
        {
            foreach (EGameEventType gameEvent in Enum.GetValues(typeof(EGameEventType)))
            {
                // Each enum name becomes a resource path; for example, PlayerKillSniper loads
                // "GameEventsInfoIcons/PlayerKillSniper".
                Sprite icon = _resourceProvider.LoadAsset<Sprite>(string.Format(GameEventIconsPathFormat, gameEvent));
                _gameEventIcons[gameEvent] = icon;
            }
        }
        
        public void DrawEvent(GameEventInfo gameEventInfo)
        {
            if (_spawnedQueue.Count >= MaxEventsInQueue)
            {
                GameEventsInfoRowView rowView = _spawnedQueue.FirstOrDefault(v => v.gameObject.activeSelf);

                if (rowView != null)
                {
                    // Despawning runs the RemoveRowView callback, so the row is already out of the
                    // list when the following Remove runs.
                    rowView.DespawnRowView();
                    _spawnedQueue.Remove(rowView);
                }
            }
            
            // The indexer throws KeyNotFoundException for an event type with no cached icon, so
            // this depends on LoadGameEventIcons having run.
            gameEventInfo.SetIcon(_gameEventIcons[gameEventInfo.EventType]);

            GameObject rowViewGameObject = _poolWrapper.Spawn(GameEventsRowPrefabName, Vector3.zero, null);
            GameEventsInfoRowView view = rowViewGameObject.GetComponent<GameEventsInfoRowView>();
            
            view.SetDependences(_poolWrapper);
            view.SetData(gameEventInfo);
            view.SetDespawnCallback(RemoveRowView);
            _spawnedQueue.Add(view);
            
            _binder.InvokeEvent(Enums.EGameEventsInfoLogicUnit.ShowInfoRow, rowViewGameObject);
        }

        private void RemoveRowView(GameEventsInfoRowView rowView)
        {
            if (_spawnedQueue.Contains(rowView))
            {
                _spawnedQueue.Remove(rowView);
            }
        }

        public void ClearAll()
        {
            // ToList iterates over a copy, because each DespawnRowView calls RemoveRowView, which
            // removes entries from _spawnedQueue during the loop.
            foreach (GameEventsInfoRowView viewAlreadySpawned in _spawnedQueue.ToList())
            {
                viewAlreadySpawned.DespawnRowView();
            }
            
            _spawnedQueue.Clear();
        }
    }
}
