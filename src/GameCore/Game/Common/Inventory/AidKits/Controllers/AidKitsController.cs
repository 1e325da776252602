/*
 * Drives use of the local player's aid kits. Initialize subscribes to the player's aid-kit
 * inventory group so the HUD button follows whether any kit is held. TryToUseAidKit starts the
 * first kit, locks input, starts a looping 2D sound and tells the bound view to animate. While a
 * kit is in use, CustomUpdate must be called each frame; the kit then calls back
 * OnFinishUseAidKit, which heals up to the kit's cap, records daily-task progress, removes the kit
 * and unlocks input. Damage from anyone but the local player, or the kit leaving the inventory,
 * cancels use instead. BinderInitialize and Initialize must both run before TryToUseAidKit.
 */
using Engine.Extensions.AudioController.Interfaces;
using Engine.Extensions.Unity.Interfaces;
using Engine.LBV.Interfaces;
using General.DailyTasks.General.Enums;
using General.DailyTasks.General.Interfaces;
using System;
using System.Linq;
using GameCore.Game.Common.Characters.Avatars.Enums;
using GameCore.Game.Common.Characters.Player.Interfaces;
using GameCore.Game.Common.HudController.Enums;
using GameCore.Game.Common.HudController.Interfaces;
using GameCore.Game.Common.InputController.Interfaces;
using GameCore.Game.Common.Inventory.AidKits.Enums;
using GameCore.Game.Common.Inventory.AidKits.Interfaces;
using GameCore.Game.Common.Inventory.Structure.Interfaces;
using UnityEngine;

namespace GameCore.Game.Common.Inventory.AidKits.Controllers
{
    public class AidKitsController : IAidKitsController
    {
        /// <summary>
        /// Key under which the 2D audio controller hands out the source for the kit's looping
        /// sound; the same source is handed back in Dispose.
        /// </summary>
        private const string AidKitAudioSourceName = "AidKit";
        
        private readonly IInputController _inputController;
        private readonly IHudController _hudController;
        private readonly IDailyTasksProgressStorage _dailyTasksProgressStorage;
        private readonly IAudioController _audioController;

        private IPlayer _localPlayer;
        private IInventoryGroupAdvanced<IAidKit> _aidKitsGroup;
        private AudioSource _aidKitAudioSource;
        /// <summary>
        /// The kit currently being used, or null. TryToUseAidKit sets it, finishing or removal
        /// clears it, and CustomUpdate advances only this kit.
        /// </summary>
        private IAidKit _aidKitForUse;

        private IBinder<EAidsControllerLogicUnit> _binder;

        public AidKitsController(IInputController inputController, IHudController hudController,
            IDailyTasksProgressStorage dailyTasksProgressStorage,
            IAudioController audioController)
        {
            _inputController = inputController;
            _hudController = hudController;
            _dailyTasksProgressStorage = dailyTasksProgressStorage;
            _audioController = audioController;
        }

        public void BinderInitialize(IBinder<EAidsControllerLogicUnit> binder)
        {
            _binder = binder;
        }

        public void Initialize(IPlayer localPlayer)
        {
            _localPlayer = localPlayer;
            _aidKitsGroup = _localPlayer.Inventory.AidKits;
            // The returned source may be null, which is why SetAudioSourcePlayState and Dispose
            // both check it before use.
            _aidKitAudioSource = _audioController.AudioController2D.GetAudioSource(AidKitAudioSourceName, 1f);

            _aidKitsGroup.OnAddItem += UpdateAidKitsButtonState;
            _aidKitsGroup.OnRemoveItem += UpdateAidKitsButtonState;
            // OnRemoveItem carries two handlers: one refreshes the HUD button, the other cancels
            // use if the removed kit is the one in use.
            _aidKitsGroup.OnRemoveItem += OnRemoveAidKit;
        }

        /// <summary>
        /// Starts a kit only when the group holds items and none of them is already in use, so a
        /// second call during use does nothing. The kit receives OnFinishUseAidKit as its
        /// completion callback.
        /// </summary>
        public void TryToUseAidKit()
        {
            var aidKits = _aidKitsGroup.GetContainsItems();
            if (_aidKitsGroup.ItemsCount > 0 && aidKits.Count(a => a.InUse) == 0)
            {
                _aidKitForUse = aidKits.FirstOrDefault();

                if (_aidKitForUse != null)
                {
                    _aidKitForUse.StartUse(OnFinishUseAidKit);
                    // Damage is watched only while a kit is in use; both the finish path and the
                    // damage path unsubscribe again.
                    _localPlayer.Model.OnTakeDamage += OnTakeDamage;
                    _inputController.SetInputLockState(true);

                    _binder.InvokeEvent(EAidsControllerLogicUnit.StartAidButtonAnimation, _aidKitForUse);
                    SetAudioSourcePlayState(true);
                }
            }
        }

        /// <summary>
        /// Called by the kit when use completes, and heals toward the kit's cap. For example, Hp
        /// 40, restoredHp 30 and cap 60 give 70, which is above 60, so Hp becomes 60. Hp already at
        /// or above the cap is left unchanged, and restoreTime is not used here.
        /// </summary>
        private void OnFinishUseAidKit(int restoredHp, int maxPlayersHpForRestoring, float restoreTime)
        {
            var currentHp = _localPlayer.Model.Hp;
            
            if (currentHp < maxPlayersHpForRestoring)
            {
                var hpAfterRestore = currentHp + restoredHp;
			
                if (hpAfterRestore > maxPlayersHpForRestoring)
                {
                    _localPlayer.Model.SetHp(maxPlayersHpForRestoring);
                }
                else
                {
                    _localPlayer.Model.SetHp(hpAfterRestore);
                }
            }
            
            // Progress is the Hp actually gained: 20 in the example above, and 0 when no healing
            // took place.
            _dailyTasksProgressStorage.AddProgress(EDailyTasksType.RecoverHpWithAidKitsInBatlleRoyale, _localPlayer.Model.Hp - currentHp);
            _localPlayer.Model.OnTakeDamage -= OnTakeDamage;
            _inputController.SetInputLockState(false);

            if (_aidKitForUse != null)
            {
                // The field is cleared only after Remove, so a removal handler still sees this kit
                // as the one in use.
                _localPlayer.Inventory.AidKits.Remove(_aidKitForUse);
                _aidKitForUse = null;

                // Hides the button when no idle kit remains. UpdateAidKitsButtonState, fired by
                // the removal, looks only at ItemsCount.
                if (_aidKitsGroup.GetContainsItems().Count(a => !a.InUse) == 0)
                {
                    _hudController.SetElementState(EHudControllerElement.AidKitButton, false);
                }
            }

            SetAudioSourcePlayState(false);
        }

        /// <summary>
        /// Damage whose owner id equals the local player's id does not interrupt use. Any other
        /// damage stops the kit, but the kit stays in the inventory.
        /// </summary>
        private void OnTakeDamage(EHitType hitType, EDamageType damageType, Weapons.Enums.EWeaponType weaponType, int damageOwnerId, int damage)
        {
            if (damageOwnerId == _localPlayer.Id)
            {
                return;
            }
            
            // _aidKitForUse is not cleared here, so CustomUpdate relies on the kit's InUse flag to
            // stop advancing it.
            _aidKitForUse?.StopUse();

            _localPlayer.Model.OnTakeDamage -= OnTakeDamage;
            _inputController.SetInputLockState(false);
            _binder.InvokeEvent(EAidsControllerLogicUnit.StopAidButtonAnimation, null);

            SetAudioSourcePlayState(false);
        }

        /// <summary>
        /// Cancels use when the kit in use leaves the group by any path, and clears the field so
        /// CustomUpdate stops touching it.
        /// </summary>
        private void OnRemoveAidKit(IAidKit aidKit, int index)
        {
            if (aidKit == _aidKitForUse)
            {
                _aidKitForUse?.StopUse();
                _aidKitForUse = null;

                _binder.InvokeEvent(EAidsControllerLogicUnit.StopAidButtonAnimation, null);
                SetAudioSourcePlayState(false);
            }
        }

        /// <summary>
        /// Shows the button while the group has at least one item, whether or not that item is in
        /// use; the item and index arguments are ignored.
        /// </summary>
        private void UpdateAidKitsButtonState(IAidKit aidKit, int index)
        {
            var state = _aidKitsGroup.ItemsCount > 0;
            _hudController.SetElementState(EHudControllerElement.AidKitButton, state);
        }

        /// <summary>
        /// Looping is switched together with play state, so the sound repeats for the whole use and
        /// does not keep looping after Stop.
        /// </summary>
        private void SetAudioSourcePlayState(bool state)
        {
            if (_aidKitAudioSource == null)
            {
                return;
            }
            
            _aidKitAudioSource.loop = state;
            
            if (state)
            {
                _aidKitAudioSource.Play();
            }
            else
            {
                _aidKitAudioSource.Stop();
            }
        }

        /// <summary>
        /// Must be called every frame during use. The kit's own CustomUpdate is what eventually
        /// invokes OnFinishUseAidKit.
        /// </summary>
        public void CustomUpdate(float deltaTime)
        {
            if (_aidKitForUse != null && _aidKitForUse.InUse)
            {
                _aidKitForUse.CustomUpdate(deltaTime);
            }
        }
     
        /// <summary>
        /// Assumes Initialize has run, since _aidKitsGroup is dereferenced without a null check.
        /// </summary>
        public void Dispose()
        {
            if (_aidKitAudioSource != null)
            {
                _audioController.AudioController2D.ReturnAudioSource(_aidKitAudioSource);
            }
            
            _aidKitsGroup.OnAddItem -= UpdateAidKitsButtonState;
            _aidKitsGroup.OnRemoveItem -= UpdateAidKitsButtonState;
            _aidKitsGroup.OnRemoveItem -= OnRemoveAidKit;
        }
    }
}
