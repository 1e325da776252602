/*
 * Assembles bots after creation: it picks a skin from the bot id, spawns the view, wires the
 * avatar, hitting, animation and parachute controllers into the bot's container, registers the
 * per-frame controllers with the event mediator and finally calls bot.Build with the character
 * storage. Skin names and deathmatch start-weapon names are read once in the constructor, from the
 * shop skin data and from the keys of a JSON resource, and both lists are indexed by scaling the
 * bot id. Deathmatch, survival and polygon builds share the view and controller steps and differ
 * in weapon setup and in whether the skin comes from the id or from the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LitJson;
using UnityEngine;
using GameCore.Game.Common.Characters.Bots.Interfaces;
using GameCore.Game.Common.Inventory.Ammo.Interfaces;
using GameCore.Game.Common.Characters.Bots;
using GameCore.Game.Common.Characters.Bots.Avatars.Interfaces;
using GameCore.Game.Common.Characters.Avatars.Views;
using GameCore.Game.Common.Characters.Avatars.Interfaces;
using GameCore.Game.Survival.Landing.Parachute.Interfaces;
using GameCore.Game.Survival.Landing.Parachute.Interfaces.Factories;
using GameCore.Game.Common.Characters.CharacterStorage.Interfaces;
using GameCore.Game.Common.CameraControllerSwitcher.Enums;
using GameCore.Game.Common.Characters.Containers.Builders.Interfaces;
using GameCore.Game.Common.Characters.Containers.Interfaces;
using GameCore.Game.Common.Characters.Interfaces;
using GameCore.Game.Common.Inventory.Structure.Interfaces;
using GameCore.Game.Common.Inventory.Weapons.Weapon.Interfaces;
using General.ShopSkinsDataProvider.Interfaces;
using Engine.Extensions.Unity.UnityEventMediator.Interfaces;
using Engine.Extensions.Unity.Interfaces;
using Engine.Extensions.Unity.UnityResourceProviders.Interfaces;

namespace GameCore.Game.Common.Characters.Bots.Implementations
{
    public class BotBuilder : IBotBuilder
    {
        private const string DefaultWeaponName = "Fistattack";
        private const string StartWeaponsAssetPath = "Jsons/DeathmatchStartWeapons";
        
        private readonly IBotViewsFactory _viewsFactory;
        private readonly IInventoryItemFactory _inventoryItemFactory;
        private readonly ICharactersStorage _charactersStorage;
        private readonly IUnityEventMediator _unityEventMediator;
        private readonly IParachuteFactory _parachuteFactory;
        private readonly IWeaponFactory _weaponFactory;
        private readonly IWeaponsContainerBuilder _weaponsContainerBuilder;

        /// <summary>
        /// Skin names in the order the shop data returns them; GetSkinNameById indexes into this
        /// order, so reordering the shop data changes which skin a given id gets.
        /// </summary>
        private readonly List<string> _skinNames;
        /// <summary>
        /// Only the top-level keys of the start-weapons JSON are kept; the inner dictionaries are
        /// parsed and then discarded.
        /// </summary>
        private readonly string[] _startWeapons;

        public BotBuilder(IShopSkinsDataProvider shopSkinsDataProvider, IInventoryItemFactory inventoryItemFactory,
            IUnityEventMediator unityEventMediator, ICharactersStorage charactersStorage,
            IBotViewsFactory viewsFactory, IParachuteFactory parachuteFactory, IWeaponFactory weaponFactory,
            IUnityResourceProvider resourceProvider, IWeaponsContainerBuilder weaponsContainerBuilder)
        {
            _viewsFactory = viewsFactory;
            _inventoryItemFactory = inventoryItemFactory;
            _charactersStorage = charactersStorage;
            _unityEventMediator = unityEventMediator;
            _parachuteFactory = parachuteFactory;
            _weaponFactory = weaponFactory;
            _weaponsContainerBuilder = weaponsContainerBuilder;

            _skinNames = shopSkinsDataProvider.GetShopSkinDatas().Select(s => s.Name).ToList();

            // Loaded once per builder; a missing asset stops construction with an exception
            // instead of leaving _startWeapons unset.
            var startWeaponAsset = resourceProvider.LoadAsset<TextAsset>(StartWeaponsAssetPath);
            if (startWeaponAsset == null)
            {
                throw new Exception($"Error. Json: {StartWeaponsAssetPath} - not found in resources.");
            }

            // The JSON must be an object whose values are objects of string pairs to map onto this
            // type.
            var startWeaponsDict =
                JsonMapper.ToObject<Dictionary<string, Dictionary<string, string>>>(startWeaponAsset.text);
            _startWeapons = startWeaponsDict.Keys.ToArray();
        }

        /// <summary>
        /// Order matters: the view must exist before the controllers are created from it, and
        /// bot.Build runs last, after controllers and weapons are in place. Only the local copy of
        /// a bot gets the start weapon and ammo; remote copies stop after the shared weapon
        /// container build.
        /// </summary>
        public void BuildDetmatchBot(IBot bot, bool isLocal)
        {
            var skinName = GetSkinNameById(bot.Id);
            var botView = BuildView(bot, skinName);
            BuildControllersContainer(bot, botView);
            _weaponsContainerBuilder.BuildBotWeapons(bot);

            if (isLocal)
            {
                BuildWeaponContainerDeathmatch(bot);
            }
            
            bot.Build(_charactersStorage);
        }

        /// <summary>
        /// Same steps as the deathmatch path, without the local start-weapon step.
        /// </summary>
        public void BuildSurvivalBot(IBot bot)
        {
            var skinName = GetSkinNameById(bot.Id);
            var botView = BuildView(bot, skinName);
            BuildControllersContainer(bot, botView);
            _weaponsContainerBuilder.BuildBotWeapons(bot);
            bot.Build(_charactersStorage);
        }

        /// <summary>
        /// The caller supplies the skin, and no weapon container step runs here.
        /// </summary>
        public void BuildPolygonBot(IBot bot, string skinName)
        {
            var botView = BuildView(bot, skinName);
            BuildControllersContainer(bot, botView);
            bot.Build(_charactersStorage);
        }

        /// <summary>
        /// SetAsFirstSibling moves the new view to the top of its parent's child list in the
        /// hierarchy. The avatar points come from an AvatarTransformPoints component on the view's
        /// root; if the prefab lacks one, GetComponent returns null and that null is what the bot
        /// receives.
        /// </summary>
        private GameObject BuildView(IBot bot, string skinName)
        {
            var botView = _viewsFactory.CreateBotView(skinName);
            botView.name = bot.Nickname;
            botView.transform.SetAsFirstSibling();

            var avatarTransformPoints = botView.GetComponent<AvatarTransformPoints>();
            bot.SetAvatarTransformPoints(avatarTransformPoints);
            return botView;
        }

        /// <summary>
        /// Maps the id onto the skin list by treating id/10000 as a fraction and rounding. Example:
        /// id 5000 with 5 skins gives 0.5 * 4 = 2, so index 2. Math.Round rounds halves to even, so
        /// id 2500 with 3 skins gives 0.25 * 2 = 0.5 and index 0. Clients with the same skin list
        /// pick the same skin for the same id.
        /// </summary>
        private string GetSkinNameById(int botId)
        {
            var t = botId / 10000f;
            var index = (int) Math.Round(t * (_skinNames.Count - 1));
            return _skinNames[index];
        }
        
        /// <summary>
        /// Same scaling over the start-weapon keys; with 4 weapons, id 7000 gives 0.7 * 3 = 2.1,
        /// rounded to index 2.
        /// </summary>
        private string GetWeaponNameById(int botId)
        {
            var t = botId / 10000f;
            var index = (int) Math.Round(t * (_startWeapons.Length - 1));
            return _startWeapons[index];
        }

        private void BuildControllersContainer(IBot bot, GameObject botView)
        {
            var botAvatarController = _viewsFactory.CreateAvatarController(bot, botView);
            bot.ControllersContainer.SetBotAvatarController(botAvatarController);

            var avatarHittingController = _viewsFactory.CreateHittingController(bot, botView);
            bot.ControllersContainer.SetAvatarHittingController(avatarHittingController);
            // The hitting controller is initialized through the bot right after it is stored in
            // the container, before the animation controller exists.
            bot.AvatarHittingController.Initialize();

            var avatarAnimController = _viewsFactory.CreateAvatarAnimController(bot, botView);
            bot.ControllersContainer.SetAvatarAnimController(avatarAnimController);
            // Damage taking is switched on only for bots that are local on this client.
            bot.ControllersContainer.AvatarHittingController.SetActiveTakeDamage(bot.IsLocal);
            
            var parachuteController = _parachuteFactory.CreateParachute(bot);
            bot.ControllersContainer.SetParachuteController(parachuteController);

            bot.SetCameraControllerType(ECameraControllerType.ThirdPerson);

            // Unregistration mirrors the two registrations below; the avatar and parachute
            // controllers are not registered with the mediator. Both casts require the controllers
            // to implement IUpdatable, otherwise they throw InvalidCastException.
            bot.OnDispose += () =>
            {
                _unityEventMediator.UnRegister((IUpdatable) bot.ControllersContainer.AvatarAnimationController);
                _unityEventMediator.UnRegister((IUpdatable) bot.ControllersContainer.AvatarHittingController);
            };

            _unityEventMediator.Register((IUpdatable)bot.ControllersContainer.AvatarAnimationController);
            _unityEventMediator.Register((IUpdatable)bot.ControllersContainer.AvatarHittingController);
        }

        private void BuildWeaponContainerDeathmatch(IBot bot)
        {
            // The start weapon is chosen from the id, and the ammo is created from that weapon's
            // bullet name so the two match.
            var weaponName = GetWeaponNameById(bot.Id);
            var weapon = _inventoryItemFactory.CreateWeapon(bot, weaponName);
            var ammos = _inventoryItemFactory.CreateAmmo(bot, weapon.WeaponData.BulletName);
            ammos.Data.ChangeQuantity(9999999);
            // Ammo enters the inventory before the weapon, and only then is the weapon made
            // current.
            bot.Inventory.Ammos.Push(ammos);
            bot.Inventory.Weapons.Push(weapon);
            bot.WeaponsContainer.SetCurrentWeapon(weapon);
        }
        
        private void BuildWeaponContainerSurvival(IBot bot)
        {
            var defaultWeapon = _weaponFactory.CreateWeapon(DefaultWeaponName, bot);
            bot.WeaponsContainer.SetDefaultWeapon(defaultWeapon);
        }
    }
}
