/*
 * Builds the player's visual object from a skin prefab and attaches the controller/view pairs that
 * drive it. The caller first creates the view object from "Characters/Players/" plus a skin name,
 * either through the network object creator or as a plain local copy. It then passes that object
 * to the other methods, which each pair a new controller with a view component on it through Bind.
 * Order matters: the lock-target controller reads the avatar and camera controllers from the
 * player's container, so those must already be stored there.
 */
using GameCore.Game.Common.Characters.Avatars.Controllers;
using GameCore.Game.Common.Characters.Avatars.Enums;
using GameCore.Game.Common.Characters.Avatars.Interfaces;
using GameCore.Game.Common.Characters.Avatars.Views;
using GameCore.Game.Common.Characters.CharacterStorage.Interfaces;
using GameCore.Game.Common.Characters.Enums;
using GameCore.Game.Common.Characters.Interfaces;
using GameCore.Game.Common.Characters.Player.Interfaces;
using GameCore.Game.Common.Characters.Player.Interfaces.Factories;
using GameCore.Game.Characters.Bots.TargetLock.Controllers;
using GameCore.Game.Characters.Bots.TargetLock.Enums;
using GameCore.Game.Characters.Bots.TargetLock.Interfaces;
using GameCore.Game.Characters.Bots.TargetLock.Views;
using Engine.Extensions.AudioController.Interfaces;
using Engine.LBV.Controllers;
using Network.Interfaces;
using UnityEngine;

namespace GameCore.Game.Common.Characters.Player.Controller.Factories
{
    public class PlayerViewsFactory : IPlayerViewsFactory
    {
        /// <summary>
        /// Resources-relative folder of the player prefabs; the skin name is appended with no
        /// separator, so a skin "Knight" loads "Characters/Players/Knight".
        /// </summary>
        private const string PathPlayerPrebs = "Characters/Players/";

        private readonly INetworkObjectCreator _networkObjectCreator;
        private readonly ICharactersStorage _charactersStorage;
        private readonly IAudioController _audioController;

        public PlayerViewsFactory(INetworkObjectCreator networkObjectCreator, ICharactersStorage charactersStorage,
            IAudioController audioController)
        {
            _networkObjectCreator = networkObjectCreator;
            _charactersStorage = charactersStorage;
            _audioController = audioController;
        }

        public GameObject CreateLocalViewNetwork(string skinName)
        {
            // Spawns through the network layer at Vector3.forward (0, 0, 1) with no rotation; the
            // trailing 0 is passed through as given.
            return _networkObjectCreator.Instantiate(PathPlayerPrebs + skinName, Vector3.forward,
                Quaternion.identity, 0);
        }

        public GameObject CreateLocalViewGameObject(string skinName)
        {
            // Resources.Load returns null when no prefab exists at the path, and
            // Object.Instantiate then throws instead of returning an object.
            var asset = Resources.Load<GameObject>(PathPlayerPrebs + skinName);
            return Object.Instantiate(asset, Vector3.forward, Quaternion.identity);
        }

        public IAvatarController CreateLocalAvatarController(ICharacterModel model, GameObject playerView)
        {
            // The same AvatarController class serves local and remote players; this flag and the
            // local view component are what set the local variant apart.
            const bool isLocal = true;

            var avatarController = new AvatarController(model, _audioController, isLocal);
            var view = playerView.AddComponent<AvatarControllerLocalView>();
            avatarController.Bind(view);

            return avatarController;
        }

        public IAvatarController CreateRemoteAvatarController(ICharacterModel model, GameObject playerView)
        {
            const bool isLocal = false;

            var avatarController = new AvatarController(model, _audioController, isLocal);
            // The remote variant differs from CreateLocalAvatarController only in the false flag
            // and the remote view component.
            var view = playerView.AddComponent<AvatarControllerRemoteView>();
            avatarController.Bind(view);

            return avatarController;
        }

        public IAvatarCameraController CreateAvatarFirstPersonCameraController(AvatarTransformPoints transformPoints,
            GameObject playerView)
        {
            playerView.AddComponent<FirstPersonCameraView>();
            var cameraController = new AvatarCameraController();

            // The component was just added, so GetComponent finds it on the same object.
            var view = playerView.GetComponent<FirstPersonCameraView>();
            // view.transform is playerView's own transform, so the whole player view is moved
            // under the CameraParent point looked up by the enum name as a string key.
            view.transform.SetParent(transformPoints.GetTransformByKey(ETransformPointKeys.CameraParent.ToString()));
            // Parenting keeps the world position by default, so the local position is zeroed
            // afterwards to sit exactly on the parent point.
            view.transform.localPosition = Vector3.zero;

            cameraController.Bind(view);

            return cameraController;
        }

        public IAvatarCameraController CreateAvatarThirdPersonCameraController(AvatarTransformPoints transformPoints,
            GameObject playerView)
        {
            playerView.AddComponent<ThirdPersonCameraView>();
            var cameraController = new AvatarCameraController();

            // Same steps as the first-person method, with ThirdPersonCameraView in place of
            // FirstPersonCameraView.
            var view = playerView.GetComponent<ThirdPersonCameraView>();
            view.transform.SetParent(transformPoints.GetTransformByKey(ETransformPointKeys.CameraParent.ToString()));
            view.transform.localPosition = Vector3.zero;

            cameraController.Bind(view);

            return cameraController;
        }

        public IAvatarAnimationController CreateAnimationController(IPlayer player, GameObject playerView)
        {
            var avatarAnimationController = new AvatarAnimationController(player.Model);
            var view = playerView.AddComponent<AvatarAnimationView>();
            avatarAnimationController.Bind(view);

            return avatarAnimationController;
        }

        public IAvatarHittingController CreateHittingController(IPlayer player, GameObject playerView)
        {
            var hittingController = new AvatarHittingController(player);
            var view = playerView.AddComponent<HittingControllerView>();
            hittingController.Bind(view);

            return hittingController;
        }

        public ILockTargetController CreateLockTargetController(IPlayer player, GameObject playerView)
        {
            // The controller receives the player's avatar controller and camera controller as
            // targets, read from AvatarsContainer at this moment, so both must be set there before
            // this call.
            var controller = new LockTargetController(
                player,
                new IHaveLockTarget[]
                {
                    player.AvatarsContainer.AvatarController, player.AvatarsContainer.AvatarCameraController
                },
                _charactersStorage);
            var view = playerView.AddComponent<LockTargetView>();
            controller.Bind(view);

            return controller;
        }

        public IAvatarSkinController CreateAvatarSkinController(IPlayer player, GameObject playerView)
        {
            var skinController = new AvatarSkinController();
            // Unlike the other methods, this one does not add a view: AvatarSkinView must already
            // be on the prefab, otherwise GetComponent yields null and Bind receives that null.
            var view = playerView.GetComponent<AvatarSkinView>();
            skinController.Bind(view);

            return skinController;
        }
    }
}
