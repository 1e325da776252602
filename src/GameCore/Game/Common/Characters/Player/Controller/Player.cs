/*
 * Holds the runtime state of one player character: its model, statistics, inventory and the
 * containers for avatar, network and weapons. It also drives life-cycle changes such as death,
 * spawn, invulnerability and disposal. Most properties forward to the model or containers, so they
 * depend on what the builder places there. Build must be called before Dispose, because Build
 * stores the character storage that Dispose removes the player from.
 */
using System;
using Engine.Extensions.Unity.Interfaces;
using GameCore.Game.Common.CameraControllerSwitcher.Enums;
using GameCore.Game.Common.Characters.Avatars.Enums;
using GameCore.Game.Common.Characters.Avatars.Interfaces;
using GameCore.Game.Common.Characters.Avatars.Views;
using GameCore.Game.Common.Characters.CharacterStorage.Interfaces;
using GameCore.Game.Common.Characters.Containers;
using GameCore.Game.Common.Characters.Containers.Interfaces;
using GameCore.Game.Common.Characters.Interfaces;
using GameCore.Game.Common.Characters.Player.Interfaces;
using GameCore.Game.Common.Inventory.Structure.Interfaces;
using General.Interfaces;
using Network.Interfaces;
using UnityEngine;

namespace GameCore.Game.Common.Characters.Player.Controller
{
    public class Player : IPlayer
    {
        private const float DefaultMoveSpeedFactor = 1f;
        /// <summary>
        /// Move speed factor applied while aiming; 1 is restored when aiming stops.
        /// </summary>
        private const float AimingMoveSpeedFactor = 0.7f;
        private const float InvulnerabilityTime = 3f;

        /// <summary>
        /// Set only by Build and used by Dispose to remove this player from the storage.
        /// </summary>
        private ICharactersStorage _charactersStorage;

        public Player(bool isLocal, ICharacterModel model, INetworkContainer networkContainer,
                      IAvatarsContainer avatarsContainer, IWeaponsContainer weaponsContainer, IInventory inventory)
        {
            Model = model;
            IsLocal = isLocal;
            StatisticContainer = new StatisticContainer();
            NetworkContainer = networkContainer;
            AvatarsContainer = avatarsContainer;
            WeaponsContainer = weaponsContainer;
            Inventory = inventory;

            WeaponsContainer.SetOwner(this);
            // Aiming changes from the weapons container adjust the model's move speed through
            // OnChangeAimState.
            WeaponsContainer.OnChangeAimState += OnChangeAimState;
        }

        public ICharacterModel Model { get; }
        public IStatisticContainer StatisticContainer { get; }
        public IInventory Inventory { get; }
        public AvatarTransformPoints AvatarTransformPoints { get; private set; }
        public INetworkContainer NetworkContainer { get; }
        public IAvatarsContainer AvatarsContainer { get; }
        public IWeaponsContainer WeaponsContainer { get; }
        public ECameraControllerType CameraControllerType { get; private set; }
        public IAvatarAnimationController AvatarAnimationController => AvatarsContainer.AvatarAnimationController;
        public bool IsLocal { get; }
        public bool IsBot => false;
        /// <summary>
        /// Derived from the model's hp, so Die setting hp to 0 makes this false.
        /// </summary>
        public bool IsLive => Model.Hp > 0;
        public bool IsInvulnerability => AvatarHittingController.IsInvulnerability;
        public event Action OnDie;
        public event Action OnSpawn;
        public event Action OnDispose;

        /// <summary>
        /// Id and NetworkdId both come from the network container, so storage lookups by id use the
        /// network id.
        /// </summary>
        public int Id => NetworkContainer.NetworkdId;
        public int NetworkdId => NetworkContainer.NetworkdId;
        public string Nickname => Model.Nickname;
        public Vector3 Position => Model.Position;
        public IAvatarHittingController AvatarHittingController => AvatarsContainer.AvatarHittingController;

        public IPlayer Build(ICharactersStorage charactersStorage)
        {
            _charactersStorage = charactersStorage;
            _charactersStorage.AddCharacter(this);

            return this;
        }

        public void SetAvatarTransformPoints(AvatarTransformPoints avatarTransformPoints)
        {
            AvatarTransformPoints = avatarTransformPoints;
        }

        public void SetCameraControllerType(ECameraControllerType cameraControllerType)
        {
            CameraControllerType = cameraControllerType;
        }

        public void StartInvulnerability()
        {
            AvatarsContainer.AvatarHittingController.SetInvulnerability(InvulnerabilityTime);

            // Only remote players flash; the local player gets the hitting controller's
            // invulnerability without the flashing effect.
            if (!IsLocal)
                AvatarsContainer.AvatarController.SetFlashing(InvulnerabilityTime);
        }

        public void BreakInvulnerability()
        {
            // A value of 0 ends the invulnerability and the flashing started by
            // StartInvulnerability.
            AvatarsContainer.AvatarHittingController.SetInvulnerability(0);

            if (!IsLocal)
                AvatarsContainer.AvatarController.SetFlashing(0);
        }

        private void OnChangeAimState(bool state)
        {
            // Example: aiming on gives a factor of 0.7, aiming off gives 1.
            var moveSpeedFactor = state ? AimingMoveSpeedFactor : DefaultMoveSpeedFactor;
            Model.SetMoveSpeedFactor(moveSpeedFactor);
        }

        public void Die()
        {
            // Hp is set to 0 before OnDie fires, so listeners already see IsLive as false.
            Model.SetHp(0);
            AvatarsContainer.AvatarAnimationController.SetAnimationState(EAnimationType.Die, true);
            AvatarsContainer.AvatarController.SetCollisionState(false);
            WeaponsContainer.SetWeaponsVisibleState(false);
            OnDie?.Invoke();
        }

        /// <summary>
        /// Hp is not restored here; the spawners call SetHp(MaxHp) before calling Spawn. Visibility
        /// and collision are switched on again after Die or after the hidden state a remote player
        /// is built with.
        /// </summary>
        public void Spawn()
        {
            if (IsLocal)
                AvatarsContainer.AvatarCameraController.SetFovState(ECameraFovState.Normal);
            
            AvatarsContainer.AvatarAnimationController.SetAnimationState(EAnimationType.Die, false);
            AvatarsContainer.AvatarController.SetCollisionState(true);
            AvatarsContainer.AvatarController.SetVisible(true);
            WeaponsContainer.SetWeaponsVisibleState(true);
            OnSpawn?.Invoke();
        }

        public void Destroy()
        {
        }

        /// <summary>
        /// The player leaves the storage first, then OnDispose runs while the containers still
        /// exist, for example the builder's unregister handlers. Events are cleared next so they
        /// cannot fire again, and the parts are disposed last.
        /// </summary>
        public void Dispose()
        {
            _charactersStorage.RemoveCharacter(this);
            OnDispose?.Invoke();
            OnDie = null;
            OnSpawn = null;
            OnDispose = null;

            Model.Dispose();
            StatisticContainer.Dispose();
            WeaponsContainer.Dispose();
            // The null-conditional skips disposal when the network container has no model sync.
            NetworkContainer.NetworkModelSync?.Dispose();
            AvatarsContainer.AvatarHittingController.Dispose();
            AvatarsContainer.AvatarController.Dispose();
            Inventory.Dispose();
        }
    }
}
