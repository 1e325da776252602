/*
 * Bot character that holds its model, controllers, weapons, AI model, inventory and a new
 * statistics container, and turns model and lifecycle calls into avatar changes and events. The
 * constructor makes the bot the owner of its weapons and listens for the model's death, and Build
 * then registers the bot in a character storage. Die and Spawn switch animation, collision and
 * weapon visibility and raise their events. Dispose runs once: it unregisters the bot, raises
 * OnDispose, clears every event and disposes the parts the bot holds.
 */
using System;
using GameCore.Game.Common.CameraControllerSwitcher.Enums;
using GameCore.Game.Common.Characters.Avatars.Enums;
using GameCore.Game.Common.Characters.Avatars.Interfaces;
using GameCore.Game.Common.Characters.Avatars.Views;
using GameCore.Game.Common.Characters.Bots.AI.Interfaces;
using GameCore.Game.Common.Characters.Bots.Interfaces;
using GameCore.Game.Common.Characters.CharacterStorage.Interfaces;
using GameCore.Game.Common.Characters.Containers;
using GameCore.Game.Common.Characters.Containers.Interfaces;
using GameCore.Game.Common.Characters.Interfaces;
using GameCore.Game.Common.Inventory.Structure.Interfaces;
using GameCore.Game.Common.Inventory.Weapons.Enums;
using UnityEngine;

namespace GameCore.Game.Common.Characters.Bots.Implementations
{
    public class Bot : IBot
    {
        /// <summary>
        /// Seconds of invulnerability and flashing that StartInvulnerability gives.
        /// </summary>
        private const float InvulnerabilityTime = 3f;

        /// <summary>
        /// Set by Build; it stays null if the bot is never built, which Dispose allows for.
        /// </summary>
        private ICharactersStorage _charactersStorage;
        /// <summary>
        /// Guards Dispose, so a second call, whether from Destroy or from an OnDispose listener,
        /// does nothing.
        /// </summary>
        private bool _disposed;

        public Bot(int id, bool isLocal, ICharacterModel model, IBotControllersContainer controllersContainer,
            IWeaponsContainer weaponsContainer, IBotAiModel aiModel, IInventory inventory)
        {
            Id = id;
            IsLocal = isLocal;
            Model = model;
            ControllersContainer = controllersContainer;
            WeaponsContainer = weaponsContainer;
            AiModel = aiModel;
            Inventory = inventory;
            StatisticContainer = new StatisticContainer();

            WeaponsContainer.SetOwner(this);
            // Model deaths are routed to Die, and Dispose removes this subscription.
            Model.OnDie += OnModelDie;
        }

        public event Action OnDie;
        public event Action OnSpawn;
        public event Action OnDispose;
        public event Action OnBuilded;
        public event Action<bool> OnChangeLocal;

        public int Id { get; }
        public bool IsLocal { get; private set; }
        public bool IsBot => true;
        /// <summary>
        /// False when no hitting controller is present.
        /// </summary>
        public bool IsInvulnerability => AvatarHittingController != null && AvatarHittingController.IsInvulnerability;
        public string Nickname => Model.Nickname;
        public Vector3 Position => Model.Position;
        public ECameraControllerType CameraControllerType { get; private set; }
        public ICharacterModel Model { get; }
        public IWeaponsContainer WeaponsContainer { get; }
        public IStatisticContainer StatisticContainer { get; }
        public IInventory Inventory { get; }
        public IBotControllersContainer ControllersContainer { get; }
        public IBotAiModel AiModel { get; }
        public IAvatarHittingController AvatarHittingController => ControllersContainer.AvatarHittingController;
        public IAvatarAnimationController AvatarAnimationController => ControllersContainer.AvatarAnimationController;
        public AvatarTransformPoints AvatarTransformPoints { get; private set; }

        public IBot Build(ICharactersStorage charactersStorage)
        {
            _charactersStorage = charactersStorage;
            _charactersStorage.AddCharacter(this);
            // Raised after the bot has been added to storage.
            OnBuilded?.Invoke();

            // Returns itself so that creation and Build can be chained.
            return this;
        }

        public void SetIsLocal(bool isLocal)
        {
            // An unchanged value returns early, so OnChangeLocal fires only on a real change.
            if (IsLocal == isLocal)
            {
                return;
            }

            IsLocal = isLocal;
            OnChangeLocal?.Invoke(isLocal);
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
            // Both calls are null-conditional, so a bot without a hitting controller or an avatar
            // controller skips that part.
            AvatarHittingController?.SetInvulnerability(InvulnerabilityTime);
            ControllersContainer.AvatarController?.SetFlashing(InvulnerabilityTime);
        }

        public void BreakInvulnerability()
        {
            // These are the same calls as StartInvulnerability, but with a duration of 0.
            AvatarHittingController?.SetInvulnerability(0);
            ControllersContainer.AvatarController?.SetFlashing(0);
        }

        private void OnModelDie(EHitType hitType, EDamageType damageType, EWeaponType weaponType, int damageOwnerId,
            int weaponId, int[] assists)
        {
            // The hit details are not used; every model death goes through Die.
            Die();
        }

        public void Die()
        {
            // Hp is forced to 0 even when Die is called directly rather than from the model's
            // event.
            Model.SetHp(0);
            AvatarAnimationController?.SetAnimationState(EAnimationType.Die, true);
            ControllersContainer.AvatarController?.SetMoveState(false);
            ControllersContainer.AvatarController?.SetCollisionState(false);
            WeaponsContainer.SetWeaponsVisibleState(false);
            OnDie?.Invoke();
        }

        public void Spawn()
        {
            // Undoes Die's animation, collision and weapon hiding and makes the avatar visible; it
            // does not set hp or the move state.
            AvatarAnimationController?.SetAnimationState(EAnimationType.Die, false);
            ControllersContainer.AvatarController?.SetCollisionState(true);
            ControllersContainer.AvatarController?.SetVisible(true);
            WeaponsContainer.SetWeaponsVisibleState(true);
            OnSpawn?.Invoke();
        }

        public void Destroy()
        {
            // The avatar is destroyed before Dispose tears down the bot's parts.
            ControllersContainer.AvatarController?.Destroy();
            Dispose();
        }

        public void Dispose()
        {
            if (_disposed)
            {
                return;
            }

            // Set before anything else so that re-entrant calls from the handlers below return at
            // once.
            _disposed = true;
            // Unsubscribing first means a later OnDie from the model no longer reaches this bot.
            Model.OnDie -= OnModelDie;
            // Null-conditional because Build may never have run.
            _charactersStorage?.RemoveCharacter(this);
            // Raised before the events are cleared, so its listeners still hear it.
            OnDispose?.Invoke();
            OnDie = null;
            OnSpawn = null;
            OnDispose = null;
            OnBuilded = null;
            OnChangeLocal = null;

            // The held parts are disposed last, after listeners have been told and released; the
            // hitting controller may be absent, hence its null check.
            Model.Dispose();
            StatisticContainer.Dispose();
            WeaponsContainer.Dispose();
            AiModel.Dispose();
            AvatarHittingController?.Dispose();
            Inventory.Dispose();
        }
    }
}
