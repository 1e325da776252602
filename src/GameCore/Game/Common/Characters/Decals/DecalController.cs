/*
 * Keeps one pooled nickname and health decal for each non-local character in the shared character
 * storage, and positions the decals every frame. Each storage change rebuilds the set: decals of
 * characters no longer present go back to the pool, and new characters get a spawned decal set up
 * from the current visibility and distance settings. That decal is then passed to the view through
 * the binder's AddNewDecal event. Each setter stores its setting and applies it to every existing
 * decal, so later spawns match.
 */
using System.Collections.Generic;
using System.Linq;
using Engine.Extensions.Unity.Interfaces;
using Engine.LBV.Interfaces;
using GameCore.Game.Common.Characters.CharacterStorage.Interfaces;
using GameCore.Game.Common.Characters.Decals.Enums;
using GameCore.Game.Common.Characters.Decals.Interfaces;
using GameCore.Game.Common.Characters.Decals.Views;
using UnityEngine;
using General.Pool.Interfaces;

using Character = GameCore.Game.Common.Characters.Interfaces.ICharacter;

namespace GameCore.Game.Common.Characters.Decals
{
  public class DecalController : IDecalController
  {
    private const float DefaultDistanceForDraw = 50f;

    /// <summary>
    /// A character appears at most once, and the local non-bot player never gets an entry.
    /// </summary>
    private readonly IDictionary<Character, DecalView> _characterDecals;

    private readonly ICharactersStorage _charactersStorage;
    private readonly IPoolWrapper _poolWrapper;

    private IBinder<EDecalLogicUnit> _binder;

    private Character _localCharacter;

    private bool _isVisible;
    private bool _isVisibleHp;
    private bool _isVisibleNickname;

    private float _maxDistanceForDraw;

    //------------------------------------------------------------------------------------------
    public DecalController(ICharactersStorage charactersStorage, IPoolWrapper poolWrapper)
    {
      _charactersStorage = charactersStorage;
      _poolWrapper = poolWrapper;

      _characterDecals = new Dictionary<Character, DecalView>();
      // The subscription lasts until Dispose, which runs when the view raises DestroyByView.
      _charactersStorage.OnChange += UpdateDecalsList;
      _isVisible = true;
      _isVisibleHp = true;
      _isVisibleNickname = true;
      _maxDistanceForDraw = DefaultDistanceForDraw;
    }

    public void BinderInitialize(IBinder<EDecalLogicUnit> binder)
    {
      _binder = binder;
      _binder.AddListenerObject(EDecalLogicUnit.DestroyByView, o => Dispose());
    }

    //------------------------------------------------------------------------------------------
    private void UpdateDecalsList()
    {
      var characters = _charactersStorage.GetCharacters();

      RemoveDecals(characters);
      AddNewDecals(characters);
    }

    private void RemoveDecals(IEnumerable<Character> characters)
    {
      // This is a lazy query, so it is copied with ToList before the loop, because the dictionary
      // cannot be changed while it is being enumerated.
      var removal = _characterDecals.Where(d => !characters.Contains(d.Key));

      foreach (var d in removal.ToList())
      {
        _poolWrapper.Despawn(d.Value.gameObject);
        _characterDecals.Remove(d.Key);
      }
    }
    private void AddNewDecals(IEnumerable<Character> characters)
    {
      foreach (var character in characters)
      {
        if (_characterDecals.ContainsKey(character))
          continue;

        // The local human player is kept as the distance reference and gets no decal; local bots
        // still get one.
        if (character.IsLocal && !character.IsBot)
        {
          _localCharacter = character;
          continue;
        }

        // The spawned object must carry a DecalView component.
        var obj = _poolWrapper.Spawn("PlayerDecal", Vector3.zero, Quaternion.identity, null);
        var decalView = obj.GetComponent<DecalView>();

        decalView.SetNickname(character.Model.Nickname);
        decalView.SetVisibleHp(_isVisibleHp);
        decalView.SetVisibleNickname(_isVisibleNickname);
        decalView.SetMaxDistanceForDraw(_maxDistanceForDraw);
        decalView.gameObject.SetActive(_isVisible);
        _characterDecals.Add(character, decalView);
        // BinderInitialize must have run before this, because _binder is used here.
        _binder.InvokeEvent(EDecalLogicUnit.AddNewDecal, obj.gameObject);
      }
    }

    public void SetVisible(bool isVisible)
    {
      _isVisible = isVisible;
      foreach (var decalView in _characterDecals.Values)
      {
        decalView.gameObject.SetActive(_isVisible);
      }
    }

    public void SetVisibleNickname(bool isVisible)
    {
      _isVisibleNickname = isVisible;
      foreach (var decalView in _characterDecals.Values)
      {
        decalView.SetVisibleNickname(isVisible);
      }
    }

    public void SetVisibleHp(bool isVisible)
    {
      _isVisibleHp = isVisible;
      foreach (var decalView in _characterDecals.Values)
      {
        decalView.SetVisibleHp(isVisible);
      }
    }

    public void SetMaxDistanceForDraw(float distance)
    {
      _maxDistanceForDraw = distance;
      foreach (var decalView in _characterDecals.Values)
      {
        decalView.SetMaxDistanceForDraw(_maxDistanceForDraw);
      }
    }

    public void CustomUpdate(float deltaTime)
    {
      // While decals are hidden, neither positions nor health are updated.
      if (!_isVisible)
        return;

      foreach (var kvp in _characterDecals)
      {
        var character = kvp.Key;
        var decal = kvp.Value;

        // Dead or invisible characters have their decal deactivated; once they qualify again,
        // DecalView.UpdatePosition sets its active state, so the decal can reappear.
        if (character.Model.IsLive && character.Model.IsVisible)
        {
          // Requires that AddNewDecals has already recorded a local non-bot character, since
          // _localCharacter is read here.
          var distance = Vector3.Distance(_localCharacter.Model.Position, character.Model.Position);
          decal.UpdateHp(character.Model.Hp, character.Model.MaxHp);
          decal.UpdatePosition(character.Model.ViewPosition, distance);

          continue;
        }

        decal.gameObject.SetActive(false);
      }
    }

    public void Dispose()
    {
      _charactersStorage.OnChange -= UpdateDecalsList;
    }
  }
}
