/*
 * Drives a survival-mode bot with two state machines, one for movement and one for aiming, which
 * are ticked every frame only while the bot is local and alive. Events from the bot and from its
 * AI model switch their states. After an airdrop both machines drop to Nothing, and landing starts
 * the weapon search. Picking up the first weapon swaps the move logic for a death-area-aware one
 * and starts the target search. The Moving state reads the shared _moveState field on each tick,
 * so replacing that field takes effect without registering the state again.
 */
using System;
using System.Linq;
using Engine.Extensions.SimpleFsm.Controllers;
using Engine.Extensions.SimpleFsm.Interfaces;
using Engine.Extensions.Unity.Interfaces;
using Engine.Extensions.Unity.UnityApi.Interfaces;
using General.Interfaces;
using GameCore.Game.Common.Characters.Bots.AI.Enums;
using GameCore.Game.Common.Characters.Bots.AI.Interfaces;
using GameCore.Game.Common.Characters.Bots.AI.States.Logics.Aim;
using GameCore.Game.Common.Characters.Bots.AI.States.Logics.Move;
using GameCore.Game.Common.Characters.Bots.Interfaces;
using GameCore.Game.Common.Characters.CharacterStorage.Interfaces;
using GameCore.Game.Common.Characters.Interfaces;
using GameCore.Game.Common.DropItems.Interfaces;
using GameCore.Game.Common.DropItems.Items.Interfaces;
using GameCore.Game.Common.Inventory.Ammo.Interfaces;
using GameCore.Game.Common.Inventory.Structure.Interfaces;
using GameCore.Game.Common.Inventory.Weapons.Weapon.Interfaces;
using GameCore.Game.Common.SpawnPoints.Interfaces;
using GameCore.Game.Survival.DeathArea.Interfaces;
using GameCore.Game.Survival.SpawnPoints.Interfaces;
using UnityEngine;
using Debug = UnityEngine.Debug;
using Random = UnityEngine.Random;

namespace GameCore.Game.Common.Characters.Bots.AI.Controllers
{
    public class BotSurvivalAiLogic : IBotAiLogic
    {
        /// <summary>
        /// A percentage from 0 to 100, compared with a random roll in the constructor to decide
        /// whether the bot starts idle.
        /// </summary>
        private const float InitMoveNothingStateChance = 30;
        private readonly IBot _bot;
        private readonly ISimpleFsm<EBotAiState> _aimFsm;
        private readonly IBotAiModel _aiModel;
        private readonly ISimpleFsm<EBotAiState> _moveFsm;
        private readonly IDeathAreaController _deathAreaController;
        private readonly ISpawnPointProviderPlayer _pointproviderPlayer;
        /// <summary>
        /// Not readonly because OnTakeWeapon replaces it. The Moving lambda reads this field on
        /// every tick.
        /// </summary>
        private IBotAiState _moveState;

        public BotSurvivalAiLogic(IBot bot, ICharactersStorage characterStorage, ISpawnPointProviderPlayer pointProviderPlayer,
            ISpawnPointProviderLandingArea pointProviderLandingArea, IDropItemMediator dropItemMediator, IUnityAPI unityAPI,
            IDeathAreaController deathAreaController)
        {
            _bot = bot;
            _aiModel = _bot.AiModel;
            _pointproviderPlayer = pointProviderPlayer;
            _deathAreaController = deathAreaController;

            Action<float> emptyState = deltaTime => { };
            var findTargetState = new BotAiFindTargetState(bot, characterStorage, unityAPI);
            var attackTargetState = new BotAiAttackTargetState(bot, unityAPI);
            // One target-point behavior instance is shared by the stop state and the initial move
            // state.
            var targetPointBehavior = new BotFindMoveTargetBehavior(pointProviderLandingArea);
            var botAiStopState = new BotAiStopState(bot, targetPointBehavior);
            var botAiFindWeaponState = new BotAiFindWeaponState(bot, dropItemMediator, deathAreaController);
            _moveState = new BotAiMoveState(bot, targetPointBehavior);

            // For example, a roll of 25 is at most 30, so the bot starts in Nothing, while a roll
            // of 70 starts it in Moving, which gives about a 30% idle start.
            bool startsIdle = Random.Range(0f, 100f) <= InitMoveNothingStateChance;
            EBotAiState initState = startsIdle ? EBotAiState.Nothing : EBotAiState.Moving;
            _moveFsm = new SimpleFsm<EBotAiState>(initState);

            _moveFsm.AddState(EBotAiState.Nothing, emptyState);
            // A lambda rather than a method group, so that each tick calls whatever _moveState
            // holds at that moment.
            _moveFsm.AddState(EBotAiState.Moving, dt =>
            {
                _moveState.CustomUpdate(dt);
            });
            _moveFsm.AddState(EBotAiState.Stopping, botAiStopState.CustomUpdate);
            _moveFsm.AddState(EBotAiState.FindWeapon, botAiFindWeaponState.CustomUpdate);

            // The aim machine always starts idle and leaves Nothing only through events.
            _aimFsm = new SimpleFsm<EBotAiState>(EBotAiState.Nothing);

            _aimFsm.AddState(EBotAiState.Nothing, emptyState);
            _aimFsm.AddState(EBotAiState.FindsTarget, findTargetState.CustomUpdate);
            _aimFsm.AddState(EBotAiState.AttacksTarget, attackTargetState.CustomUpdate);

            ConfigureBindEvents();
        }

        private void ConfigureBindEvents()
        {
            // The rest of the bot subscriptions are made in OnBuilded, which runs once.
            _bot.OnBuilded += OnBuilded;
            _aiModel.OnChangeMoveAiState += OnChangeAiMoveState;
            _aiModel.OnChangeAimAiState += OnChangeAiAimState;
            _aiModel.OnAirdrop += OnAirDrop;
        }

        private void OnBuilded()
        {
            // Unsubscribes itself, so a later build event cannot attach the handlers below a
            // second time.
            _bot.OnBuilded -= OnBuilded;

            _bot.OnDie += OnBotDie;
            _bot.OnChangeLocal += OnChangeLocal;
            _bot.AvatarHittingController.OnDropItemsArea += OnEnterDropItemArea;

            _bot.Inventory.Weapons.OnAddItem += OnTakeWeapon;
            _bot.WeaponsContainer.OnCurrentWeaponShot += OnCurrentWeaponShot;
        }

        private void OnChangeLocal(bool isLocal)
        {
            // OnEnterDropItemArea ignores items while the bot is not local. When the bot becomes
            // local, this picks up the items it already overlaps.
            if (isLocal == false) return;

            if (_bot.AvatarHittingController.DropItemsInAreaCount > 0)
            {
                OnEnterDropItemArea(true);
            }
        }

        private void OnBotDie()
        {
            if (_bot.IsLocal == false) return;

            // Both machines are reset, and Nothing is also published through the model for the
            // move and aim states.
            _moveFsm.Advance(EBotAiState.Nothing);
            _aimFsm.Advance(EBotAiState.Nothing);

            _aiModel.RaiseCurrentAiMoveState(EBotAiState.Nothing);
            _aiModel.RaiseCurrentAiAimState(EBotAiState.Nothing, null);
            _aiModel.SetCurrentAiAimState(EBotAiState.Nothing, null);
        }

        private void OnEnterDropItemArea(bool dropItemInArea)
        {
            if (_bot.IsLocal == false) return;

            if (dropItemInArea)
            {
                // Both loops iterate over copies made with ToList, so Take and Destroy do not run
                // against the collections being enumerated.
                foreach (IDropItem dropItem in _bot.AvatarHittingController.DropItemsInArea.ToList())
                {
                    foreach (IInventoryItemData inventoryItemData in dropItem.GetItems().ToList())
                    {
                        dropItem.Take(_bot, inventoryItemData);
                    }

                    // Only an emptied drop item is destroyed. An item with entries left after Take
                    // stays in the world.
                    if (dropItem.Count == 0)
                    {
                        dropItem.Destroy();
                    }
                }
            }
        }

        /// <summary>
        /// Only the first weapon equips while the bot has none: it sets the current weapon, shows
        /// it with hands hidden, switches movement to the death-area state and starts finding
        /// targets. Both pickup handlers are removed whether or not the weapon was equipped, so
        /// automatic looting stops after the first weapon is added.
        /// </summary>
        private void OnTakeWeapon(IInventoryItem inventoryItem, int index)
        {
            if (_bot.WeaponsContainer.HasWeapon == false)
            {
                _bot.WeaponsContainer.SetCurrentWeapon(inventoryItem as IWeapon);
                _bot.WeaponsContainer.SetWeaponsVisibleState(true);
                _bot.WeaponsContainer.CurrentWeapon.SetVisibleHands(false);
                _bot.ControllersContainer.AvatarAnimationController.OnWeaponChange();

                _moveState = new BotAiMoveInDeathAreaState(_bot, _pointproviderPlayer, _deathAreaController);
                _moveFsm.Advance(EBotAiState.Moving);
                _aimFsm.Advance(EBotAiState.FindsTarget);
            }
            _bot.AvatarHittingController.OnDropItemsArea -= OnEnterDropItemArea;
            _bot.Inventory.Weapons.OnAddItem -= OnTakeWeapon;
        }

        private void OnCurrentWeaponShot()
        {
            // Passes 1 to ChangeQuantity on every ammo entry whose name matches the bullet name of
            // the current weapon.
            foreach (IAmmo containsItem in _bot.Inventory.Ammos.GetContainsItems())
            {
                if (containsItem.Data.Name == _bot.WeaponsContainer.CurrentWeapon.WeaponData.BulletName)
                {
                    containsItem.Data.ChangeQuantity(1);
                }
            }
        }

        private void OnChangeAiAimState(EBotAiState state, ICharacter targetCharacter)
        {
            if (_bot.IsLocal == false) return;

            // Skips Advance when the requested state is already current.
            if (_aimFsm.CurrentState != state)
            {
                _aimFsm.Advance(state);
            }
        }

        private void OnChangeAiMoveState(EBotAiState state, Vector3? targetPosition)
        {
            if (_bot.IsLocal == false) return;

            // While the bot is searching for a weapon, move requests from the model are ignored.
            // Only OnTakeWeapon, death or an airdrop take it out of FindWeapon.
            if (_moveFsm.CurrentState != EBotAiState.FindWeapon && _moveFsm.CurrentState != state)
            {
                _moveFsm.Advance(state);
            }
        }

        private void OnAirDrop(Vector3 positionStart, Vector3 positionFinish)
        {
            // Subscribed before the local check, so non-local bots also attach this handler.
            // OnTouchGround then removes it.
            _bot.AvatarHittingController.OnTouchGround += OnTouchGround;
            if (_bot.IsLocal == false) return;

            _moveFsm.Advance(EBotAiState.Nothing);
            _aimFsm.Advance(EBotAiState.Nothing);

            _aiModel.RaiseCurrentAiMoveState(EBotAiState.Nothing);
            _aiModel.RaiseCurrentAiAimState(EBotAiState.Nothing, null);
            _aiModel.SetCurrentAiAimState(EBotAiState.Nothing, null);
        }

        private void OnTouchGround()
        {
            _bot.AvatarHittingController.OnTouchGround -= OnTouchGround;
            if (_bot.IsLocal == false) return;

            // After landing, the bot starts looking for a weapon.
            _moveFsm.Advance(EBotAiState.FindWeapon);
        }

        public void CustomUpdate(float deltaTime)
        {
            if (_bot.IsLocal == false) return;

            if (_bot.Model.IsLive)
            {
                // The move machine runs before the aim machine in every frame.
                _moveFsm.CustomUpdate(deltaTime);
                _aimFsm.CustomUpdate(deltaTime);
            }
        }

        /// <summary>
        /// Draws red to the target character and magenta to the target position, or a one-unit blue
        /// ray upward when no position is set.
        /// </summary>
        private void ShowDebugLines()
        {
            if (_aiModel.TargetCharacter != null)
            {
                Debug.DrawLine(_bot.Position, _aiModel.TargetCharacter.Position, Color.red);
            }

            if (_aiModel.TargetPosition.HasValue)
            {
                Debug.DrawLine(_bot.Position, _aiModel.TargetPosition.Value, Color.magenta);
            }
            else
            {
                Debug.DrawRay(_bot.Position, Vector3.up * 1, Color.blue);
            }
        }

        public void Dispose()
        {
            _bot.OnChangeLocal -= OnChangeLocal;
            _bot.OnDie -= OnBotDie;

            _bot.WeaponsContainer.OnCurrentWeaponShot -= OnCurrentWeaponShot;

            _aiModel.OnChangeMoveAiState -= OnChangeAiMoveState;
            _aiModel.OnChangeAimAiState -= OnChangeAiAimState;
        }
    }
}
