/*
 * Assembles the local player. It creates the model, binds it to its scene view, and builds its
 * avatars, hitting and weapons. It then hooks the avatar's animation and hitting controllers into
 * the engine's update loop and removes that hook when the model is disposed. The controllers are
 * registered only after the avatars container is built, because they are read from it.
 */
using UnityEngine;
using Engine.Extensions.Unity.Interfaces;
using Engine.Extensions.Unity.UnityEventMediator.Interfaces;
using GameCore.Game.Common.Characters.CharacterStorage.Interfaces;
using GameCore.Game.Common.Characters.Containers.Builders.Interfaces;
using GameCore.Game.Common.Characters.Player.Interfaces;
using GameCore.Game.Common.Characters.Player.Interfaces.Builders;
using GameCore.Game.Common.Inventory.Weapons.Weapon.Interfaces;
using GameCore.Game.Common.Characters.Avatars.Views;

namespace GameCore.Game.Common.Characters.Player.Controller.Builders
{
  public class PlayerBuilderBase : IPlayerBuilder
  {
    /// <summary>
    /// Name passed to the weapon factory for the default weapon that every local player gets.
    /// </summary>
    private const string DefaultWeaponName = "Fistattack";
    private readonly IPlayerFactory _playerFactory;
    private readonly IAvatarsContainerBuilder _avatarsContainerBuilder;
    private readonly IWeaponsContainerBuilder _weaponsContainerBuilder;
    private readonly ICharactersStorage _charactersStorage;
    private readonly IUnityEventMediator _unityEventMediator;
    private readonly IWeaponFactory _weaponFactory;


    public PlayerBuilderBase(
      IPlayerFactory playerFactory,
      IAvatarsContainerBuilder avatarsContainerBuilder,
      IWeaponFactory weaponFactory, 
      IWeaponsContainerBuilder weaponsContainerBuilder,
      ICharactersStorage charactersStorage, 
      IUnityEventMediator unityEventMediator)
    {
      _playerFactory = playerFactory;
      _avatarsContainerBuilder = avatarsContainerBuilder;
      _weaponsContainerBuilder = weaponsContainerBuilder;
      _charactersStorage = charactersStorage;
      _unityEventMediator = unityEventMediator;
      _weaponFactory = weaponFactory;
    }

    public void Initialize()
    {

    }

    public IPlayer BuildLocalPlayer(string nickname, GameObject playerView)
    {
      var playerModel = _playerFactory.CreatePlayer(nickname, true);
      // Comes from the view object's AvatarTransformPoints component.
      playerModel.SetAvatarTransformPoints(playerView.GetComponent<AvatarTransformPoints>());
      
      // For example, the nickname Scout gives Player_Scout_LOCAL; SetAsFirstSibling moves the view
      // to the top of its parent's children.
      playerView.name = $"Player_{playerModel.Model.Nickname}_LOCAL";
      playerView.transform.SetAsFirstSibling();

      _avatarsContainerBuilder.BuildLocalAvatarsContainer(playerModel, playerView);
      
      playerModel.AvatarHittingController.Initialize();

      var defaultWeapon = _weaponFactory.CreateWeapon(DefaultWeaponName, playerModel);
      playerModel.WeaponsContainer.SetDefaultWeapon(defaultWeapon);

      _weaponsContainerBuilder.BuildLocalPlayerWeapons(playerModel);

      // The casts require both controllers to implement IUpdatable; the dispose handler reads them
      // from AvatarsContainer again and unregisters them, so they stop receiving updates.
      _unityEventMediator.Register((IUpdatable)playerModel.AvatarsContainer.AvatarAnimationController);
      _unityEventMediator.Register((IUpdatable)playerModel.AvatarsContainer.AvatarHittingController);
      
      playerModel.OnDispose += () =>
      {
        _unityEventMediator.UnRegister((IUpdatable)playerModel.AvatarsContainer.AvatarAnimationController);
        _unityEventMediator.UnRegister((IUpdatable)playerModel.AvatarsContainer.AvatarHittingController);
      };

      // Build receives the character storage and returns the finished IPlayer.
      return playerModel.Build(_charactersStorage);
    }

    public IPlayer BuildRemotePlayer(string nickname, GameObject playerView)
    {
      return null;
    }
  }
}
