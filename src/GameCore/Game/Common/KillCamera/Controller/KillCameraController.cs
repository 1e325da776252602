/*
 * Runs the kill camera after the local player dies. OnDie picks the weapon name and icon from the
 * damage type, then BeginShow switches to the following camera and unparents the player's avatar
 * camera. For kills by another character it also aims the camera at the killer and sends the kill
 * text and icon to the view through the binder. Three seconds later, if the round is still in
 * progress, a long fade starts, and when it completes FinishShow puts the camera back and hides
 * the view. Initialize and BinderInitialize must run before OnDie, because _player and _binder are
 * used without null checks.
 */
using System;
using System.Collections;
using GameCore.Game.Common.CameraControllerSwitcher.Enums;
using GameCore.Game.Common.CameraControllerSwitcher.Interfaces;
using GameCore.Game.Common.Characters.Avatars.Enums;
using GameCore.Game.Common.Characters.CharacterStorage.Interfaces;
using GameCore.Game.Common.Characters.Enums;
using GameCore.Game.Common.Characters.Interfaces;
using GameCore.Game.Common.Characters.Player.Interfaces;
using GameCore.Game.Common.FollowingCamera.Interfaces;
using GameCore.Game.Common.GameRound.Interfaces;
using GameCore.Game.Common.Inventory.Weapons.Data;
using GameCore.Game.Common.KillCamera.Enum;
using GameCore.Game.Common.KillCamera.Interface;
using GameCore.Game.Common.SpawnPoints.Interfaces;
using General.ScreenFade.Interfaces;
using Engine.Extensions.Unity.UnityApi.Interfaces;
using Engine.Extensions.Unity.UnityResourceProviders.Interfaces;
using Engine.LBV.Interfaces;
using Engine.PluginWrappers.Localization.Interfaces;
using UnityEngine;

namespace GameCore.Game.Common.KillCamera.Controller
{
    public class KillCameraController : IKillCameraController, ILogic<EKillCameraLogicUnit>
    {
        /// <summary>
        /// Seconds the camera stays on the killer before the long fade is requested.
        /// </summary>
        private const float TimeShowKillCamera = 3;

        /// <summary>
        /// Resource paths for the icons shown on barrel and death-area deaths, which have no weapon
        /// data.
        /// </summary>
        private const string PlayerKillBarrelIconPath = "GameEventsInfoIcons/PlayerKillBarrel";
        private const string PlayerKillDeathAreaIconPath = "GameEventsInfoIcons/PlayerKillDeathArea";

        /// <summary>
        /// Pose of the follow target relative to the killer's CameraParent point: 0.5 up and 5
        /// along local Z, turned 180 degrees about Y so it faces back toward that point.
        /// </summary>
        private static readonly Quaternion FollowLocalRotation = Quaternion.Euler(0, 180, 0);
        private static readonly Vector3 FollowLocalOffset = new Vector3(0, 0.5f, 5);

        private readonly ICameraControllerSwitcher _cameraSwitcher;
        private readonly ICharactersStorage _charactersStorage;
        private readonly IGameRoundController _gameRoundController;
        private readonly IScreenFadeController _screenFadeController;
        private readonly ITranslator _translator;
        private readonly IUnityAPI _unityAPI;
        private readonly IUnityResourceProvider _resourceProvider;
        private readonly IFollowingCamera _followingCamera;
        
        private IPlayer _player;
        private IBinder<EKillCameraLogicUnit> _binder;
        /// <summary>
        /// Created on the first Entity kill and reused for later deaths, being reparented to each
        /// new killer.
        /// </summary>
        private Transform _followTarget;

        public KillCameraController(
            ISpawnPointProviderPlayer spawnPointProvider,
            ICameraControllerSwitcher cameraSwitcher,
            IGameRoundController gameRoundController,
            IScreenFadeController screenFadeController,
            IUnityAPI unityAPI,
            ICharactersStorage charactersStorage,
            ITranslator translator,
            IFollowingCamera followingCamera,
            IUnityResourceProvider resourceProvider)
        {
            _cameraSwitcher = cameraSwitcher;
            _charactersStorage = charactersStorage;
            _gameRoundController = gameRoundController;
            _screenFadeController = screenFadeController;
            _followingCamera = followingCamera;
            _translator = translator;
            _unityAPI = unityAPI;
            _resourceProvider = resourceProvider;
        }

        public bool IsShowing { get; private set; }

        public void Initialize(IPlayer player)
        {
            _player = player;
        }

        public void BinderInitialize(IBinder<EKillCameraLogicUnit> binder)
        {
            _binder = binder;
        }

        /// <summary>
        /// Entity deaths take name and icon from weaponData, and both become null when weaponData
        /// is null. Barrel and DeathArea load a fixed icon and keep the empty name, and any other
        /// type throws before anything is shown. onComplited runs only if the fade completes while
        /// IsShowing is still true.
        /// </summary>
        public void OnDie(int damageOwnerId, 
            EDamageType damageType, 
            WeaponData weaponData, 
            bool willRespawn, 
            Action onComplited = null)
        {           
            // Looked up for every damage type, but only Entity deaths use it; it is passed to
            // SetFollowingCamera and SetTextNickname unchecked.
            ICharacter killer = _charactersStorage.GetCharacterById(damageOwnerId);
            string killerWeaponName = string.Empty;
            Sprite weaponIcon = new Sprite();

            switch (damageType)
            {
                case EDamageType.Entity:
                    killerWeaponName = weaponData?.WeaponName;
                    weaponIcon = weaponData?.WeaponIcon;
                    break;
                case EDamageType.Barrel:
                    weaponIcon = _resourceProvider.LoadAsset<Sprite>(PlayerKillBarrelIconPath);
                    break;
                case EDamageType.DeathArea:
                    weaponIcon = _resourceProvider.LoadAsset<Sprite>(PlayerKillDeathAreaIconPath);
                    break;
                default:
                    throw new Exception("Error. Wrong method damage type parameter.");
            }

            // Runs when the long fade completes; returning on !IsShowing makes a StopAndHide that
            // came first cancel both FinishShow and onComplited.
            BeginShow(killer, damageType, killerWeaponName, weaponIcon, () =>
            {
                if (!IsShowing)
                {
                    return;
                }
                
                FinishShow(willRespawn);
                onComplited?.Invoke();
            });
        }

        /// <summary>
        /// Ends a show early without reattaching the avatar camera to the player, because the
        /// pending fade callback will now return before FinishShow.
        /// </summary>
        public void StopAndHide()
        {
            IsShowing = false;
            _followingCamera.Stop();
            _binder.InvokeEvent(EKillCameraLogicUnit.Hide, null);
        }

        private void BeginShow(ICharacter killer, 
            EDamageType damageType, 
            string weaponName, 
            Sprite weaponIcon, 
            Action callback)
        {
            IsShowing = true;
            _cameraSwitcher.SetCameraController(ECameraControllerType.Following);
            // Detaches the avatar camera from its parent; FinishShow reattaches it to the player's
            // CameraParent point.
            _player.AvatarsContainer.AvatarCameraController.SetCameraParent(null);

            // Barrel and DeathArea deaths get no follow target and no Show, text or icon events,
            // so the view is not made visible for them.
            if (damageType == EDamageType.Entity)
            {
                SetFollowingCamera(killer); 
                SetTextNickname(killer, weaponName, weaponIcon);
            }

            // If the round has ended by the time the wait finishes, no fade starts and the
            // callback never runs, so IsShowing stays true until StopAndHide.
            _unityAPI.StartCoroutineDelegate(WaitPause(TimeShowKillCamera, () =>
            {
                if (_gameRoundController.RoundInProgress)
                    _screenFadeController.BeginLongFade(callback);
            }));
        }

        private void FinishShow(bool willRespawn)
        {
            IsShowing = false;
            _followingCamera.Stop(); 
            // Reattaches the avatar camera to the player's CameraParent transform, undoing the
            // unparenting in BeginShow.
            _player.AvatarsContainer.AvatarCameraController.SetCameraParent(_player.AvatarTransformPoints.GetTransformByKey(ETransformPointKeys.CameraParent.ToString()));
            _binder.InvokeEvent(EKillCameraLogicUnit.Hide, null);
            // The fast fade back in is requested only when the player respawns and the round is
            // still running.
            if (willRespawn && _gameRoundController.RoundInProgress)
                _screenFadeController.FinishFastFade(null); 
        }

        private void SetFollowingCamera(ICharacter killer)
        {
            if (_followTarget == null)
                _followTarget = new GameObject("TrackingTheKiller").transform;
           
            // Parenting to the killer's CameraParent point makes the target move with the killer,
            // so the following camera tracks them.
            _followTarget.SetParent(killer.AvatarTransformPoints.GetTransformByKey(ETransformPointKeys.CameraParent.ToString())); 

            _followTarget.localPosition = FollowLocalOffset;
            _followTarget.localRotation = FollowLocalRotation;
            _followingCamera.Follow(_followTarget);
        }

        private void SetTextNickname(ICharacter killer, string weaponName, Sprite weaponIcon)
        {
            // The translated YOU_KILL string gets the killer's nickname as {0} and the weapon name
            // as {1}, and the result is uppercased.
            string text = string.Format(_translator.Get("YOU_KILL"), killer.Nickname, weaponName).ToUpper();

            // Text is set before Show and the icon after it; all three are handled by
            // KillCameraView's listeners.
            _binder.InvokeEvent(EKillCameraLogicUnit.SetKillText, text);
            _binder.InvokeEvent(EKillCameraLogicUnit.Show, null);
            _binder.InvokeEvent(EKillCameraLogicUnit.SetWeaponIcon, weaponIcon);
        }

        /// <summary>
        /// Starts through _unityAPI.StartCoroutineDelegate; WaitForSeconds counts scaled game time.
        /// </summary>
        private IEnumerator WaitPause(float timeWait, Action onComplited)
        {
            yield return new WaitForSeconds(timeWait);

            onComplited?.Invoke();
        }
    }
}
