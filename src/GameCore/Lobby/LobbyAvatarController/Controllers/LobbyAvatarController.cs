/*
 * Builds the lobby's preview avatars from pooled skin models and shows one at a time holding a
 * random weapon. Initialize must be called first so that each model added by AddPlayerModel is
 * attached under the skin parent. AddPlayerModel strips the networking and physics behaviour from
 * the model. It gives the model its own animation controller and view, and stores both by skin
 * name. SelectModel later activates the chosen model and swaps in a new weapon under its
 * third-person pivot. It then notifies the animation view and hands the model data to the input
 * controller.
 */
using Engine.LBV.Controllers;
using GameCore.Game.Common.Characters.Avatars.Views;
using GameCore.Game.Common.Inventory.Weapons.Components;
using GameCore.Lobby.LobbyAvatarAnimationController.Controllers;
using GameCore.Lobby.LobbyAvatarAnimationController.Views;
using GameCore.Lobby.LobbyAvatarController.Interfaces;
using General.Pool.Interfaces;
using General.ShopSkinsDataProvider.Data;
using General.SkinAvatarController.Data;
using General.SkinAvatarController.Interfaces;
using General.SkinAvatarInputController.Interfaces;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GameCore.Lobby.LobbyAvatarController.Controllers
{
    public class LobbyAvatarController : ILobbyAvatarController, ISkinAvatarController
    {
        private readonly IPoolWrapper _poolWrapper;
        private readonly ISkinAvatarInputController _playerSkinRotator;
        /// <summary>
        /// Each pool name is paired with a cooldown value that is passed to the input controller
        /// with the model data.
        /// </summary>
        private readonly IList<KeyValuePair<string, float>> _weaponNamesWithCooldown;
        private readonly IDictionary<string, SkinModelData> _skinModelData;
        private readonly IDictionary<string, GameObject> _skinModels;

        private Transform _skinModelParent;

        public LobbyAvatarController(IPoolWrapper poolWrapper, ISkinAvatarInputController playerSkinRotator)
		{
            _poolWrapper = poolWrapper;
            _playerSkinRotator = playerSkinRotator;

            _weaponNamesWithCooldown = new List<KeyValuePair<string, float>>
            {
                new KeyValuePair<string, float>("M249", 0.1f),
                new KeyValuePair<string, float>("SCARb", 0.15f),
                new KeyValuePair<string, float>("MGLMK1S", 0.6f),
                new KeyValuePair<string, float>("M82A1", 0.8f),
                new KeyValuePair<string, float>("BenelliM4", 0.6f),
            };

            _skinModelData = new Dictionary<string, SkinModelData>();
            _skinModels = new Dictionary<string, GameObject>();
        }

        public void Initialize(Transform skinParent)
        {
            _skinModelParent = skinParent;
        }

        private void AttachSkinModel(GameObject modelObject)
        {
            modelObject.transform.SetParent(_skinModelParent);
            modelObject.transform.localScale = Vector3.one;
            modelObject.transform.localPosition = Vector3.zero;
            modelObject.transform.localRotation = Quaternion.Euler(Vector3.zero);
        }

        /// <summary>
        /// Adding the same skin name twice overwrites both dictionary entries, and the earlier
        /// model object is no longer tracked.
        /// </summary>
        public void AddPlayerModel(ShopSkinData skinData)
        {
            GameObject modelObject = _poolWrapper.Spawn(skinData.Name, Vector3.zero, Quaternion.identity);
            _skinModels[skinData.Name] = modelObject;

            Rigidbody rigidbody = modelObject.GetComponent<Rigidbody>();
            rigidbody.useGravity = false;

            // The model is kept hidden until SelectModel shows it. It is deactivated before the
            // view is added, which delays the view's Awake.
            modelObject.SetActive(false);

            // The network sync components are removed so the lobby copy is not tied to a Photon
            // view. Unity destroys them at the end of the frame.
            GameObject.Destroy(modelObject.GetComponent<PhotonTransformView>());
            GameObject.Destroy(modelObject.GetPhotonView());

            LobbyAvatarAnimationController.Controllers.LobbyAvatarAnimationController animationController = new LobbyAvatarAnimationController.Controllers.LobbyAvatarAnimationController();
            LobbyAvatarAnimationView animationView = modelObject.AddComponent<LobbyAvatarAnimationView>();
            animationController.Bind(animationView);

            SkinModelData skinModelData = new SkinModelData();

            AvatarTransformPoints avatarTransformPoins = modelObject.GetComponent<AvatarTransformPoints>();

            skinModelData.ModelObject = modelObject;
            skinModelData.AnimationController = animationController;
            skinModelData.AvatarTransformPoins = avatarTransformPoins;

            _skinModelData[skinData.Name] = skinModelData;

            AttachSkinModel(modelObject);
        }

        /// <summary>
        /// modelName must have been added through AddPlayerModel. Every other tracked model is
        /// deactivated, so only one is visible.
        /// </summary>
        public void SelectModel(string modelName)
        {
            foreach (KeyValuePair<string, GameObject> skinModel in _skinModels)
            {
                skinModel.Value.SetActive(skinModel.Key == modelName);
            }

            SkinModelData skinModelData = _skinModelData[modelName];

            if (skinModelData == null)
            {
                throw new Exception($"Error. No skin data for model {modelName}.");
            }

            // Random.Range with integers excludes the upper bound, so with five entries the index
            // is 0 to 4 and each weapon can be chosen.
            KeyValuePair<string, float> weaponNameWithCooldown = _weaponNamesWithCooldown[UnityEngine.Random.Range(0, _weaponNamesWithCooldown.Count)];
            string weaponName = weaponNameWithCooldown.Key;
            float weaponCooldown = weaponNameWithCooldown.Value;
            GameObject weaponObject = _poolWrapper.Spawn(weaponName, Vector3.zero);

            // The new weapon is spawned before the old one is despawned. If spawning fails, the
            // exception leaves the previous weapon in place.
            if (weaponObject == null)
            {
                throw new Exception($"Error. GameObject for weapon model {weaponName} is null.");
            }

            if (skinModelData.WeaponObject != null)
            {
                _poolWrapper.Despawn(skinModelData.WeaponObject);
            }

            skinModelData.WeaponObject = weaponObject;
            skinModelData.WeaponCooldown = weaponCooldown;

            weaponObject.transform.SetParent(skinModelData.AvatarTransformPoins.GetTransformByKey(Game.Common.Characters.Enums.ETransformPointKeys.ThirdPersonWeaponPivot.ToString()));
            weaponObject.transform.localPosition = Vector3.zero;
            weaponObject.transform.localEulerAngles = Vector3.zero;
            // The weapon's own hand objects are hidden because the avatar's hands are pinned to
            // the weapon by IK instead.
            weaponObject.GetComponent<WeaponPoints>()
                .GetHands()
                .SetActive(false);

            // This must come after parenting so the view's search under the pivots finds the new
            // weapon's hand points. It must also come after WeaponObject is set, because the input
            // controller reads it.
            skinModelData.AnimationController.OnWeaponChange();
            _playerSkinRotator.SetCurrentSkinModelData(skinModelData);
        }
    }
}
