/*
 * Drives the full-screen map window. Initialize stores the map corners used to turn world X/Z into
 * 0..1 map coordinates, spawns one pooled point per other character, and subscribes to character
 * and death-area events. While the map is shown, CustomUpdate pushes point positions, the player's
 * marker and the death-area data to the view every frame. Zoom events from the view rescale the
 * points inversely and are counted in analytics. BinderInitialize must come before Initialize,
 * because Initialize sends ZoomInitialize through _binder.
 */
using System;
using System.Collections.Generic;
using GameCore.Game.Common.Characters.CharacterStorage.Interfaces;
using GameCore.Game.Common.Characters.Interfaces;
using GameCore.Game.Common.Characters.Player.Interfaces;
using GameCore.Game.Common.Enums;
using GameCore.Game.Common.Map.FullScreen.Data;
using GameCore.Game.Common.Map.FullScreen.Enums;
using GameCore.Game.Common.Map.FullScreen.Interfaces;
using GameCore.Game.Common.Map.View;
using GameCore.Game.Survival.DeathArea.Interfaces;
using General.AnalyticsEvents.Interfaces;
using General.Enums;
using General.Interfaces;
using General.Pool.Interfaces;
using Engine.Extensions.ConfigsProvider.Interfaces;
using Engine.Extensions.Unity.Interfaces;
using Engine.Extensions.WindowController.Interfaces;
using Engine.Extensions.WindowFSM.Interfaces;
using Engine.LBV.Interfaces;
using UnityEngine;

namespace GameCore.Game.Common.Map.FullScreen.Controllers
{
    public class FullScreenMapController : IFullScreenMap, ILogic<EFullScreenMapLogicUnit>, IUpdatable, IWindow, IDisposable
    {
        // float value
        private const float MaxZoom = 5;
        private const float MinZoom = 1;
        
        /// <summary>
        /// Debug builds use 1000 for both radii, which the constructor selects from the
        /// IsDebugBuild config flag.
        /// </summary>
        private const float RadiusViewDebugMode = 1000;
        private const float RadiusShotDebugMode = 1000;
        
        /// <summary>
        /// Release radii: characters within 150 units on X and Z get an active point, and within 75
        /// units it is also shown.
        /// </summary>
        private const float RadiusViewRelease = 75;
        private const float RadiusShotRelease = 150;
        
        /// <summary>
        /// Multiplies the death area's diameter divided by map width to give DeathAreaInfo.Radius.
        /// </summary>
        private const float RatioDeathAreaRadius = 1.1377778f;

        // string value
        private const string RadarPointViewPrefabName = "MapPointView";
        
        private readonly IPoolWrapper _poolWrapper;
        private readonly ICharactersStorage _charactersStorage;
        private readonly IDeathAreaController _deathArea;
        private readonly IWindowFSM<EGameWindowType> _windowFsm;
        /// <summary>
        /// One pooled point view per character other than the player, keyed by the character;
        /// filled by OnAddCharacter and emptied by OnRemoveCharacter.
        /// </summary>
        private readonly IDictionary<ICharacter, MapPointView> _radarPoints;
        private readonly IAnalyticsEvents _analytics;

        private bool _isMapShow;

        private IPlayer _player;
        private Vector3 _northEast;
        private Vector3 _southWest;
        private Vector3 _rectMap;
        private IBinder<EFullScreenMapLogicUnit> _binder;
        private float _previousMapScale;
        private readonly float _radiusView = RadiusViewRelease;
        private readonly float _radiusShot = RadiusShotRelease;

        public FullScreenMapController(ICharactersStorage charactersStorage,
            IPoolWrapper poolWrapper,
            IDeathAreaController deathArea,
            IWindowFSM<EGameWindowType> windowFSM,
            IConfigsProvider<EConfigProperty> configsProvider,
            IAnalyticsEvents analytics)
        {
            _radarPoints = new Dictionary<ICharacter, MapPointView>();
            _charactersStorage = charactersStorage;
            _poolWrapper = poolWrapper;
            _deathArea = deathArea;
            _windowFsm = windowFSM;
            _analytics = analytics;

            if (configsProvider.GetBooleanValue(EConfigProperty.IsDebugBuild))
            {
                _radiusView = RadiusViewDebugMode;
                _radiusShot = RadiusShotDebugMode;
            }

            _previousMapScale = MinZoom;
        }

        public void BinderInitialize(IBinder<EFullScreenMapLogicUnit> binder)
        {
            _binder = binder;
            
            _binder.AddListenerObject(EFullScreenMapLogicUnit.OnZoomChanging , OnZoomChanging);
            _binder.AddListenerObject(EFullScreenMapLogicUnit.OnZoomChanged , OnZoomChanged);
            _binder.AddListenerObject(EFullScreenMapLogicUnit.ButtonClosePressed , OnButtonClosePressed);
            _binder.AddListenerObject(EFullScreenMapLogicUnit.ButtonLocationPressed , OnButtonLocationPressed);
        }

        public void Initialize(IPlayer player, Vector3 northEast, Vector3 southWest)
        {
            _player = player;
            _northEast = northEast;
            _southWest = southWest;
            // Map extent in world units. GetPointInMap divides by its x and z, so corners with
            // equal x or z give infinite or NaN coordinates.
            _rectMap = _northEast - _southWest;

            foreach (var character in _charactersStorage.GetCharacters())
            {
                // The player gets no point; its position goes out through SetSelfPosition instead.
                if (character.Id != _player.Id)
                    OnAddCharacter(character);
            }

            // Subscribed after the existing characters are added; OnAddCharacter ignores
            // characters that already have a point.
            _charactersStorage.OnAddCharacter += OnAddCharacter;
            _charactersStorage.OnRemoveCharacter += OnRemoveCharacter;
            _deathArea.OnChangeShow += OnDeathAreaChangeShow;
            
            // Sent as x = MinZoom (1), y = MaxZoom (5), z = 1.
            var zoomData = new Vector3(MinZoom, MaxZoom, 1);
            _binder.InvokeEvent(EFullScreenMapLogicUnit.ZoomInitialize, zoomData);
        }

        private void OnZoomChanging(object someObject)
        {
            // The payload must be a boxed float, or the cast throws InvalidCastException.
            var currentZoom = (float) someObject;
            // The inverse of the map zoom: at zoom 4 the map scale is 4 and each point's scale is
            // 0.25.
            float pointZoom = 1 / currentZoom;

            foreach (var point in _radarPoints)
                point.Value.SetScale(pointZoom);
            
            _binder.InvokeEvent(EFullScreenMapLogicUnit.SetMapScale, currentZoom);
            _binder.InvokeEvent(EFullScreenMapLogicUnit.SetPointScale, pointZoom);
        }

        private void OnZoomChanged(object someObject)
        {
            var currentZoom = (float)someObject;

            // A zoom equal to the previous one records neither zoom in nor zoom out.
            if (currentZoom > _previousMapScale)
            {
                _analytics.AnalyticsBattleFinishController.AddMapZoomIn(1);
            }
            else if (currentZoom < _previousMapScale)
            {
                _analytics.AnalyticsBattleFinishController.AddMapZoomOut(1);
            }
            
            _previousMapScale = (float)someObject;
        }

        private void OnButtonClosePressed(object someObject)
        {
            _windowFsm.Advance(EGameWindowType.NothingWindow);
        }

        private void OnButtonLocationPressed(object someObject)
        {
            _binder.InvokeEvent(EFullScreenMapLogicUnit.SetFocusOnPoint, GetPointInMap(_player.Position));
        }

        /// <summary>
        /// The isShow argument is ignored; the current _deathArea.IsShow is sent, and only while
        /// the map is open.
        /// </summary>
        private void OnDeathAreaChangeShow(bool isShow)
        {
            if (_isMapShow)
                _binder.InvokeEvent(EFullScreenMapLogicUnit.SetDeathAreaEnable, _deathArea.IsShow);
        }

        /// <summary>
        /// Repeated calls while the map is open do nothing, so the open is counted in analytics
        /// once per opening.
        /// </summary>
        public void Show()
        {
            if (!_isMapShow)
            {
                _binder.InvokeEvent(EFullScreenMapLogicUnit.Show, null);
                _binder.InvokeEvent(EFullScreenMapLogicUnit.SetFocusOnPoint, GetPointInMap(_player.Position));
                _binder.InvokeEvent(EFullScreenMapLogicUnit.SetDeathAreaEnable, _deathArea.IsShow);
                _isMapShow = true;
                
                _analytics.AnalyticsBattleFinishController.AddMapOpen(1);
            }
        }

        public void Close()
        {
            if (_isMapShow)
            {
                _binder.InvokeEvent(EFullScreenMapLogicUnit.Close, null);
                _isMapShow = false;
            }
        }

        /// <summary>
        /// A character that already has a point is ignored, so duplicate add events spawn no second
        /// view.
        /// </summary>
        private void OnAddCharacter(ICharacter character)
        {
            if (!_radarPoints.ContainsKey(character))
            {
                var modelGo = _poolWrapper.Spawn(RadarPointViewPrefabName, Vector3.zero);
                var pointView = modelGo.GetComponent<MapPointView>();
                _radarPoints.Add(character, pointView);
                _binder.InvokeEvent(EFullScreenMapLogicUnit.AddPoint, pointView);

                CharacterEventAdd(character);
            }
        }

        private void OnRemoveCharacter(ICharacter character)
        {
            if (_radarPoints.ContainsKey(character))
            {
                // Unsubscribes while the dictionary entry still exists, because
                // CharacterEventRemove reads the handlers from _radarPoints.
                CharacterEventRemove(character);
                _poolWrapper.Despawn(_radarPoints[character].gameObject);
                _radarPoints.Remove(character);
            }
        }

        private void CharacterEventAdd(ICharacter character)
        {
            // Handlers are method groups of the character's point view, so removal must use that
            // same view from _radarPoints.
            character.OnDie += _radarPoints[character].PlayDieAnimation;
            character.OnSpawn += _radarPoints[character].PlaySpawnAnimation;
            character.WeaponsContainer.OnCurrentWeaponShot += _radarPoints[character].PlayShotAnimation;
        }

        private void CharacterEventRemove(ICharacter character)
        {
            character.OnDie -= _radarPoints[character].PlayDieAnimation;
            character.OnSpawn -= _radarPoints[character].PlaySpawnAnimation;
            character.WeaponsContainer.OnCurrentWeaponShot -= _radarPoints[character].PlayShotAnimation;
        }

        /// <summary>
        /// Does nothing while the map is closed; when open it sends every point, the death area if
        /// shown, and the player marker each frame.
        /// </summary>
        public void CustomUpdate(float deltaTime)
        {
            if (_isMapShow)
            {
                foreach (var points in _radarPoints)
                    RefreshCharacter(points.Key, points.Value);

                if (_deathArea.IsShow)
                    _binder.InvokeEvent(EFullScreenMapLogicUnit.SetDeathArea, GetDeathArea());
                
                _binder.InvokeEvent(EFullScreenMapLogicUnit.SetSelfPosition, GetPointPlayerInMap(_player.Position));
            }
        }

        private Vector3 GetPointPlayerInMap(Vector3 position)
        {
            var point = GetPointInMap(position);
            // The z slot carries the player's model Rotation.y instead of a depth value.
            point.z = _player.Model.Rotation.y;
            return point;
        }

        /// <summary>
        /// Maps world X/Z to 0..1 across the map, ignoring world Y. Example: southWest (0,0,0),
        /// northEast (200,0,100), position (50,0,25) gives (0.25, 0.25).
        /// </summary>
        private Vector3 GetPointInMap(Vector3 position)
        {
            var result = position - _southWest;
            return new Vector3((result.x / _rectMap.x), (result.z / _rectMap.z));
        }

        /// <summary>
        /// Radius and DirectionLength are divided by the map's X extent. DirectionAngle is
        /// atan(dz/dx) in degrees, so it stays within -90..90. DirectionPosition is the map point
        /// halfway between the death area and the player.
        /// </summary>
        private DeathAreaInfo GetDeathArea()
        {
            var position = _deathArea.Position;
            var player = _player.Position;

            var infoDeathArea = new DeathAreaInfo()
            {
                Position = GetPointInMap(position),
                Radius = RatioDeathAreaRadius * _deathArea.Diameter / _rectMap.x,
                DirectionAngle = 360 / (2 * Mathf.PI) * Mathf.Atan((player.z - position.z) / (player.x - position.x)),
                DirectionLength = (position - player).magnitude / _rectMap.x,
                DirectionPosition = GetPointInMap((position + player) * 0.5f)
            };
            return infoDeathArea;
        }

        private void RefreshCharacter(ICharacter character, MapPointView pointView)
        {
            // Dead characters are skipped, so their point keeps the state and position it had
            // last.
            if (character.Model.IsLive)
            {
                // The shot radius decides whether the point is active; the view radius then
                // decides SetShow. Example in release: a character 100 units away along X is
                // within 150 but not 75, so it is active but SetShow(false).
                var isVisibleFromShot = CheckVisibleInRadar(_player.Model.Position, character.Model.Position, _radiusShot);
                pointView.IsActive = isVisibleFromShot;
                
                if (isVisibleFromShot)
                {
                    var isVisibleFromView = CheckVisibleInRadar(_player.Model.Position, character.Model.Position, _radiusView);
                    pointView.SetShow(isVisibleFromView);
                    
                    var characterPoint = GetPointInMap(character.Model.Position);
                    var data = new KeyValuePair<MapPointView, Vector2>(pointView, characterPoint);
                    _binder.InvokeEvent(EFullScreenMapLogicUnit.SetPointPosition, data);
                }
            }
        }

        /// <summary>
        /// Checks a square, not a circle: both |dx| and |dz| must be strictly less than radius, so
        /// a character exactly at the radius is outside.
        /// </summary>
        private bool CheckVisibleInRadar(Vector3 player, Vector3 check, float radius)
        {
            return player.x + radius > check.x &&
                   player.x - radius < check.x &&
                   player.z + radius > check.z &&
                   player.z - radius < check.z;
        }

        /// <summary>
        /// Unsubscribes the point handlers of each non-player character still in storage, then
        /// detaches from the storage and death-area events.
        /// </summary>
        public void Dispose()
        {
            if (_charactersStorage != null)
            {
                var characters = _charactersStorage.GetCharacters();
                foreach (var character in characters)
                {
                    if (character.Id != _player.Id)
                        CharacterEventRemove(character);
                }

                _charactersStorage.OnAddCharacter -= OnAddCharacter;
                _charactersStorage.OnRemoveCharacter -= OnRemoveCharacter;
            }
            _deathArea.OnChangeShow -= OnDeathAreaChangeShow;
        }
    }
}
