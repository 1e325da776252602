/*
 * Assembles fully wired player objects, one path for the local player and one for remote players
 * that appear on the network. Each path creates a bare player through the factory, then fills its
 * avatar, network and weapon containers through their builders. It registers the avatar
 * controllers with the event mediator and hooks player disposal to undo that registration. Finally
 * it adds the player to the shared character storage. Initialize must run first so that network
 * create and destroy events are turned into remote player builds and disposals.
 */
using Engine.Extensions.Unity.UnityEventMediator.Interfaces;
using GameCore.Game.Common.Characters.CharacterStorage.Interfaces;
using GameCore.Game.Common.Characters.Containers.Builders.Interfaces;
using GameCore.Game.Common.Characters.Player.Interfaces;
using GameCore.Game.Common.Characters.Player.Interfaces.Builders;
using GameCore.Game.Common.Inventory.Weapons.Weapon.Interfaces;
using GameCore.Shared;
using Network.Interfaces;
using UnityEngine;

namespace GameCore.Game.Common.Characters.Player.Controller.Builders
{
    public class PlayerBuilderGame : IPlayerBuilder
    {
        /// <summary>
        /// Weapon name handed to the weapon factory for the default weapon that every built player
        /// receives before its other weapons are built.
        /// </summary>
        private const string DefaultWeaponName = "Fistattack";

        private readonly IPlayerFactory _playerFactory;
        private readonly IAvatarsContainerBuilder _avatarsContainerBuilder;
        private readonly IWeaponsContainerBuilder _weaponsContainerBuilder;
        private readonly IPlayerNetworkContainerBuilder _playerNetworkContainerBuilder;
        private readonly INetworkObjectEventProvider _networkObjectEventProvider;
        private readonly SharedData _sharedData;

        private readonly ICharactersStorage _charactersStorage;
        private readonly IUnityEventMediator _unityEventMediator;
        private readonly IWeaponFactory _weaponFactory;

        public PlayerBuilderGame(IPlayerFactory playerFactory, IAvatarsContainerBuilder avatarsContainerBuilder,
                                 IWeaponsContainerBuilder weaponsContainerBuilder,
                                 IPlayerNetworkContainerBuilder playerNetworkContainerBuilder,
                                 ICharactersStorage charactersStorage, IUnityEventMediator unityEventMediator,
                                 IWeaponFactory weaponFactory, INetworkObjectEventProvider networkObjectEventProvider,
                                 SharedData sharedData)
        {
            _playerFactory = playerFactory;
            _avatarsContainerBuilder = avatarsContainerBuilder;
            _weaponsContainerBuilder = weaponsContainerBuilder;
            _playerNetworkContainerBuilder = playerNetworkContainerBuilder;

            _charactersStorage = charactersStorage;
            _unityEventMediator = unityEventMediator;
            _weaponFactory = weaponFactory;
            _networkObjectEventProvider = networkObjectEventProvider;
            _sharedData = sharedData;
        }

        public void Initialize()
        {
            // The lambda drops the returned player, but BuildRemotePlayer has already added it to
            // the character storage through player.Build. Because the handler is an anonymous
            // lambda, it cannot be removed later with -=.
            _networkObjectEventProvider.OnNetworkObjectCreated += (nickname, go) => BuildRemotePlayer(nickname, go);
            _networkObjectEventProvider.OnNetworkOjectDestroyed += OnNetworkOjectDestroyed;
        }

        /// <summary>
        /// Only the network id is used to find the character; the GameObject and local flag are
        /// ignored. Ids that are unknown to the storage, or already removed from it, return null
        /// and are skipped. Dispose takes the player out of the storage, so a second destroy event
        /// for the same id finds nothing.
        /// </summary>
        private void OnNetworkOjectDestroyed(GameObject go, int id, bool isLocal)
        {
            var character = _charactersStorage.GetCharacterById(id);

            if (character == null)
                return;

            character.Dispose();
        }

        /// <summary>
        /// The steps run in order: create, attach views, build avatars, build network, then weapons
        /// and statistics. AvatarHittingController is read through AvatarsContainer, so its
        /// Initialize call follows BuildLocalAvatarsContainer. The statistic container reads
        /// NetworkContainer.NetworkPlayerProperties, so it follows BuildNetworkWithPlayer.
        /// </summary>
        public IPlayer BuildLocalPlayer(string nickname, GameObject playerView)
        {
            var player = _playerFactory.CreatePlayer(nickname, true);

            player.SetAvatarTransformPoints(playerView.GetComponent<Avatars.Views.AvatarTransformPoints>());

            playerView.name = $"Player_{player.Model.Nickname}_LOCAL";
            // Moving the view to the first sibling puts it at the front of its parent's child
            // order; remote players are treated the same way.
            playerView.transform.SetAsFirstSibling();

            _avatarsContainerBuilder.BuildLocalAvatarsContainer(player, playerView);
            _playerNetworkContainerBuilder.BuildNetworkWithPlayer(player, playerView);

            player.AvatarHittingController.Initialize();

            // The default weapon is set before BuildLocalPlayerWeapons runs, so the container
            // already holds it when the remaining weapons are added.
            var defaultWeapon = _weaponFactory.CreateWeapon(DefaultWeaponName, player);

            player.WeaponsContainer.SetDefaultWeapon(defaultWeapon);
            _weaponsContainerBuilder.BuildLocalPlayerWeapons(player);

            player.StatisticContainer.SetNetworkPlayerProperties(player.NetworkContainer.NetworkPlayerProperties);
            // Only the local player receives the danger values from SharedData; remote players get
            // network properties but no danger settings.
            player.StatisticContainer.SetInternalDanger(_sharedData.PlayerDangerInternal);
            player.StatisticContainer.SetPublicDanger(_sharedData.PlayerDangerPublic);

            _unityEventMediator.Register(player.AvatarsContainer.AvatarAnimationController);
            _unityEventMediator.Register(player.AvatarsContainer.AvatarHittingController);

            // Player.Dispose raises OnDispose before it disposes its containers. This lets the
            // handler unregister the same two controllers that were registered above and clear the
            // network properties while they still exist.
            player.OnDispose += () =>
                                {
                                    _unityEventMediator.UnRegister(player.AvatarsContainer.AvatarAnimationController);
                                    _unityEventMediator.UnRegister(player.AvatarsContainer.AvatarHittingController);
                                    player.NetworkContainer.NetworkPlayerProperties.ClearProperties();
                                };

            BuildDebugInfoPlayer(player);
            // Build stores the player in the character storage and returns the same instance.
            // After this call, OnNetworkOjectDestroyed can find the player by id.
            return player.Build(_charactersStorage);
        }

        /// <summary>
        /// Unlike the local path, a remote player is built hidden and without collision. It uses
        /// the third-person camera type, and only its animation controller is registered with the
        /// mediator. The spawner's ShowRemotePlayers later makes it visible again.
        /// </summary>
        public IPlayer BuildRemotePlayer(string nickname, GameObject playerView)
        {
            var player = _playerFactory.CreatePlayer(nickname, false);

            player.SetAvatarTransformPoints(playerView.GetComponent<Avatars.Views.AvatarTransformPoints>());

            playerView.name = $"Player_{player.Model.Nickname}";
            playerView.transform.SetAsFirstSibling();

            _avatarsContainerBuilder.BuildRemoteAvatarsContainer(player, playerView);
            _playerNetworkContainerBuilder.BuildNetworkWithPlayer(player, playerView);

            player.AvatarHittingController.Initialize();

            var defaultWeapon = _weaponFactory.CreateWeapon(DefaultWeaponName, player);

            player.WeaponsContainer.SetDefaultWeapon(defaultWeapon);
            _weaponsContainerBuilder.BuildRemotePlayerWeapons(player);

            player.StatisticContainer.SetNetworkPlayerProperties(player.NetworkContainer.NetworkPlayerProperties);

            // Weapons, avatar visibility and collision all start off; they are switched back on
            // when any spawner runs ShowRemotePlayers.
            player.WeaponsContainer.SetWeaponsVisibleState(false);
            player.AvatarsContainer.AvatarController.SetVisible(false);
            player.AvatarsContainer.AvatarController.SetCollisionState(false);

            player.SetCameraControllerType(CameraControllerSwitcher.Enums.ECameraControllerType.ThirdPerson);

            _unityEventMediator.Register(player.AvatarsContainer.AvatarAnimationController);

            // Undoes only the one registration made for remote players. Network properties are not
            // cleared here, unlike the local path.
            player.OnDispose += () => { _unityEventMediator.UnRegister(player.AvatarsContainer.AvatarAnimationController); };

            BuildDebugInfoPlayer(player);
            return player.Build(_charactersStorage);
        }

        private void BuildDebugInfoPlayer(IPlayer player)
        {
        }
    }
}
