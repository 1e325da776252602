/*
 * Keeps a catalog of shop skins keyed by name and applies a chosen one to the local player's
 * avatar and to the hands of the default weapon. Initialize must supply the player before
 * SelectModel is called, and a skin must be registered with AddPlayerModel before it can be
 * selected.
 */
using System;
using System.Collections.Generic;
using GameCore.Base.Shop.BaseAvatarController.Interfaces;
using GameCore.Game.Common.Characters.Player.Interfaces;
using General.ShopSkinsDataProvider.Data;
using General.SkinAvatarController.Interfaces;
using General.SkinsDataProvider.Interfaces;

namespace GameCore.Base.Shop.BaseAvatarController.Implementations
{
    public class BaseAvatarController  : IBaseAvatarController, ISkinAvatarController
    {
        private readonly ISkinsDataProvider _skinsDataProvider;
        private readonly IDictionary<string, ShopSkinData> _allShopSkinsData;

        private IPlayer _localPlayer;

        public BaseAvatarController(ISkinsDataProvider skinsDataProvider)
        {
            _skinsDataProvider = skinsDataProvider;
            _allShopSkinsData = new Dictionary<string, ShopSkinData>();
        }

        public void Initialize(IPlayer localPlayer)
        {
            _localPlayer = localPlayer;
        }

        public void AddPlayerModel(ShopSkinData shopSkinData)
        {
            // A skin whose name is already present replaces the earlier entry.
            _allShopSkinsData[shopSkinData.Name] = shopSkinData;
        }

        public void SelectModel(string name)
        {
            if (_allShopSkinsData.ContainsKey(name))
            {
                ShopSkinData shopSkinData = _allShopSkinsData[name];

                // The full skin data is fetched from the skins provider by name. Its hands
                // material is also applied to the default weapon, and that step is skipped when
                // there is none.
                var skin = _skinsDataProvider.GetSkinData(shopSkinData.Name);
                _localPlayer.AvatarsContainer.AvatarSkinController.SetSkin(skin);
                _localPlayer.WeaponsContainer.DefaultWeapon?.SetHandsMaterial(skin.HandsMaterial);
            }
            else
            {
                // Selecting a name that was never added throws rather than leaving the current
                // skin in place.
                throw new Exception($"Error. There is no skin for name {name}.");
            }
        }
    }
}
