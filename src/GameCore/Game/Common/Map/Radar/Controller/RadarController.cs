/*
 * Feeds the minimap radar. While it is shown, it keeps one pooled MapPointView per other
 * character. Each CustomUpdate projects those characters, the player and the death area into radar
 * units and pushes them to the view through the binder. Radar units are world offsets from the
 * player divided by Radius, so a visible point lies strictly inside -1..1 on both axes. Call
 * BinderInitialize first, then Initialize with the player and map bounds, before Show or
 * CustomUpdate, because those read _binder and _player.
 */
namespace GameCore.Game.Common.Map.Radar.Controller
{
  using System;
  using System.Collections.Generic;
  using Characters.CharacterStorage.Interfaces;
  using Characters.Interfaces;
  using Characters.Player.Interfaces;
  using Common.Enums;
  using Common.HudController.Enums;
  using Common.HudController.Interfaces;
  using Data;
  using Enums;
  using Interfaces;
  using General.Pool.Interfaces;
  using UnityEngine;
  using Engine.LBV.Interfaces;
  using Engine.Extensions.Unity.Interfaces;
  using Engine.Extensions.WindowController.Interfaces;
  using Engine.Extensions.WindowFSM.Interfaces;
  using Survival.DeathArea.Interfaces;
  using GameCore.Game.Common.Map.View;

  public class RadarController : IRadar, ILogic<ERadarLogicUnit>, IUpdatable, IWindow
  {
    /// <summary>
    /// Half-width in world units of the square the radar covers. It is also the divisor that turns
    /// world offsets into radar units.
    /// </summary>
    const Single Radius = 75.0f;
    
    const Single SqrRadiusAlphaBegin = 1;

    const Single SqrRadiusAlphaEnd = 1;

    /// <summary>
    /// Pool key used to spawn each character's radar marker.
    /// </summary>
    const String RadarPointViewPrefabName = "MapPointView";
    
    /// <summary>
    /// Holds one marker per tracked character; the key check in OnAddCharacter prevents a second
    /// marker for the same character.
    /// </summary>
    readonly IDictionary<ICharacter, MapPointView> _radarCharacterPoints;

    readonly ICharactersStorage _charactersStorage;

    readonly IPoolWrapper _poolWrapper;
    
    readonly IHudController _hudController;

    readonly IDeathAreaController _deathArea;

    readonly IWindowFSM<EGameWindowType> _windowFSM;

    Boolean _isShow;
    
    IPlayer _player;

    Vector3 _northEast;

    Vector3 _southWest;
    
    RadarPointsData _radarPointsData;

    IBinder<ERadarLogicUnit> _binder;
    
    public RadarController(ICharactersStorage charactersStorage, IPoolWrapper poolWrapper, IHudController hudController, IDeathAreaController deathArea, IWindowFSM<EGameWindowType> windowFSM)
    {
      _radarCharacterPoints = new Dictionary<ICharacter, MapPointView>();
      _radarPointsData = new RadarPointsData();
      _charactersStorage = charactersStorage;
      _poolWrapper = poolWrapper;
      _hudController = hudController;
      _deathArea = deathArea;
      _windowFSM = windowFSM;
    }

    public void BinderInitialize(IBinder<ERadarLogicUnit> binder)
    {
      _binder = binder;
      _binder.AddListenerObject(ERadarLogicUnit.OnClickRadar, OnClickRadar);
    }
    public void Initialize(IPlayer player, Vector3 northEast, Vector3 southWest)
    {
      _player = player;
      _northEast = northEast;
      _southWest = southWest;
      // 150 is twice Radius, the full width of the covered square, taken as a fraction of the map
      // bounds and used by the view as UV size. Bounds 1500 wide give 0.1, so the radar shows a
      // tenth of the map texture.
      Vector2 mapSize = new Vector2(150.0f / (_northEast.x - _southWest.x), 150.0f / (_northEast.z - _southWest.z));
      _deathArea.OnChangeShow += _deathArea_OnChangeShow;
      _binder.InvokeEvent(ERadarLogicUnit.SetMapSize, mapSize);
    }

    void _deathArea_OnChangeShow(Boolean state)
    {
      // Changes are forwarded only while the radar is shown, and the handler reads IsShow rather
      // than the argument. Show sends the current state when the radar opens.
      if(_isShow)
        _binder.InvokeEvent(ERadarLogicUnit.SetDeathAreaEnable, _deathArea.IsShow);
    }

    void OnClickRadar(object someObject)
    {
      _windowFSM.Advance(EGameWindowType.FullScreenMap);
    }
    
    void OnAddCharacter(ICharacter character)
    {
      if(_radarCharacterPoints.ContainsKey(character))
      {
        return;
      }
      
      // Markers are spawned with no parent; the view reparents them when it receives Add.
      GameObject view = _poolWrapper.Spawn(RadarPointViewPrefabName, Vector3.zero, null);
      MapPointView pointView = view.GetComponent<MapPointView>();
      _radarCharacterPoints.Add(character, pointView);
      _binder.InvokeEvent(ERadarLogicUnit.Add, pointView);
      // Must run after the dictionary entry is added, because it looks up the marker to hook its
      // die, spawn and shot animations.
      CharacterEventAdd(character);
    }

    void OnRemoveCharacter(ICharacter character)
    {
      if(!_radarCharacterPoints.ContainsKey(character))
      {
        return;
      }
      
      // Unhooking runs before Remove because CharacterEventRemove looks the marker up in the
      // dictionary.
      CharacterEventRemove(character);
      _poolWrapper.Despawn(_radarCharacterPoints[character].gameObject);
      _radarCharacterPoints.Remove(character);
    }

    void CharacterEventAdd(ICharacter character)
    {
      character.OnDie += _radarCharacterPoints[character].PlayDieAnimation;
      character.OnSpawn += _radarCharacterPoints[character].PlaySpawnAnimation;
      character.WeaponsContainer.OnCurrentWeaponShot += _radarCharacterPoints[character].PlayShotAnimation;
    }

    void CharacterEventRemove(ICharacter character)
    {
      character.OnDie -= _radarCharacterPoints[character].PlayDieAnimation;
      character.OnSpawn -= _radarCharacterPoints[character].PlaySpawnAnimation;
      character.WeaponsContainer.OnCurrentWeaponShot -= _radarCharacterPoints[character].PlayShotAnimation;
    }

    public void Show()
    {
      if (_isShow)
      {
        return;
      }

      IEnumerable<ICharacter> characters = _charactersStorage.GetCharacters();
        
      foreach (ICharacter character in characters)
      {
        // The player is matched by Id, so only other characters get markers.
        if(character.Id == _player.Id)
        {
          continue;
        }
        
        OnAddCharacter(character);
      }
      
      _charactersStorage.OnAddCharacter += OnAddCharacter;
      _charactersStorage.OnRemoveCharacter += OnRemoveCharacter;
      // Sends the current death-area state because changes are ignored while the radar is hidden.
      _binder.InvokeEvent(ERadarLogicUnit.SetDeathAreaEnable, _deathArea.IsShow);
      _hudController.SetElementState(EHudControllerElement.Radar, true);
      _isShow = true;
    }

    public void Close()
    {
      if (!_isShow)
      {
        return;
      }
      
      IEnumerable<ICharacter> characters = _charactersStorage.GetCharacters();
        
      foreach (ICharacter character in characters)
      {
        if(character.Id == _player.Id)
        {
          continue;
        }
        
        OnRemoveCharacter(character);
      }

      _charactersStorage.OnAddCharacter -= OnAddCharacter;
      _charactersStorage.OnRemoveCharacter -= OnRemoveCharacter;
      _hudController.SetElementState(EHudControllerElement.Radar, false);
      _isShow = false;
    }
    
    public void CustomUpdate(Single deltaTime)
    {
      // Points and player position are sent every frame; the death area is sent only while the
      // controller reports it shown.
      _binder.InvokeEvent(ERadarLogicUnit.SetPointsData, GetRadarPointsData());
      _binder.InvokeEvent(ERadarLogicUnit.SetRadarPosition, GetRadarPosition());
      if(_deathArea.IsShow)
        _binder.InvokeEvent(ERadarLogicUnit.SetDeathArea, GetDeathArea());
    }

    RadarPointsData GetRadarPointsData()
    {
      // The same RadarPointsData instance is cleared and refilled every frame, so its contents are
      // valid only until the next update.
      _radarPointsData.Crear();
      foreach (KeyValuePair<ICharacter, MapPointView> characterView in _radarCharacterPoints)
      {
        ICharacter character = characterView.Key;
        
        // Dead characters go into neither list, so their markers keep whatever state the view last
        // gave them.
        if(!character.Model.IsLive)
        {
          continue;
        }

        MapPointView pointView = characterView.Value;

        if (CheckVisibleInRadar(_player.Model.Position, character.Model.Position))
        {
          // A character 30 units east and 60 north of the player maps to (0.4, 0.8).
          Vector2 radarPosition = GetRadarPosition(_player.Model.Position, character.Model.Position);

          KeyValuePair<MapPointView, Vector2> showPoint = new KeyValuePair<MapPointView, Vector2>(pointView, radarPosition); 
          
          _radarPointsData.ShowedPoints.Add(showPoint);
          continue;
        }
        
        // Live characters outside the square go to HiddenPoints so the view can switch their
        // markers off.
        _radarPointsData.HiddenPoints.Add(pointView);
      }
		  
      return _radarPointsData;
    }

    Vector3 GetRadarPosition()
    {
      Vector3 boundsLength = _northEast - _southWest;
      Vector3 delta = _player.Model.Position - _southWest;
      // Player position as a fraction of the map bounds on x and z. For example, x 250 with bounds
      // 0 to 1000 gives 0.25; z then carries the player's Rotation.y for the marker heading.
      Vector3 radarPlayerPosition = new Vector3(delta.x / boundsLength.x, delta.z / boundsLength.z);
      radarPlayerPosition.z = _player.Model.Rotation.y;
      return radarPlayerPosition;
    }

    Vector3 GetDeathArea()
    {
      // Death-area center in radar units relative to the player. z holds Diameter / Radius, so a
      // diameter of 75 gives 1.
      Vector2 radarArea = GetRadarPosition(_player.Model.Position, _deathArea.Position);
      Vector3 radarAreaPoint = radarArea;
      radarAreaPoint.z = _deathArea.Diameter/Radius;
      return radarAreaPoint;
    }
		
    /// <summary>
    /// Compares the squared length of a radar position with the two squared-radius bounds: 1 inside
    /// the first, 0 beyond the second, and a quadratic falloff between them.
    /// </summary>
    Single GetAlpha(Vector2 position)
    {
      Single distance = position.sqrMagnitude;

      if (distance < SqrRadiusAlphaBegin)
      {
        return 1.0f;
      }

      if (distance > SqrRadiusAlphaEnd)
      {
        return 0.0f;
      }

      Single lenght = (distance - SqrRadiusAlphaBegin) / (SqrRadiusAlphaEnd - SqrRadiusAlphaBegin);

      return 1.0f - lenght * lenght;
    }

    Boolean CheckVisibleInRadar(Vector3 player, Vector3 check)
    {
      // The comparisons are strict, so a character exactly Radius away on either axis counts as
      // outside.
      Boolean isRight = (player.x + Radius > check.x);
      Boolean isLeft = (player.x - Radius < check.x);
      Boolean isTop = (player.z + Radius > check.z);
      Boolean isDown = (player.z - Radius < check.z);
      Boolean isVisible = isRight && isLeft && isTop && isDown;
			
      return isVisible;
    }

    Vector2 GetRadarPosition(Vector3 player, Vector3 character)
    {
      // World x and z become radar x and y; height is ignored.
      Single x = (character.x - player.x) / Radius;
      Single y = (character.z - player.z) / Radius;
      return new Vector2(x, y);
    }

    public void Dispose()
    {
      // Character events and storage subscriptions are taken only in Show, so they are released
      // only when _isShow is set.
      if (_isShow)
      {
        IEnumerable<ICharacter> characters = _charactersStorage.GetCharacters();

        foreach (ICharacter character in characters)
        {
          if (character.Id == _player.Id)
          {
            continue;
          }

          CharacterEventRemove(character);
        }

        _charactersStorage.OnAddCharacter -= OnAddCharacter;
        _charactersStorage.OnRemoveCharacter -= OnRemoveCharacter;
      }
      _deathArea.OnChangeShow -= _deathArea_OnChangeShow;
    }
  }
}
