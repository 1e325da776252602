/*
 * Adds a player model from shop skin data and selects a model by skin name.
 */
using General.ShopSkinsDataProvider.Data;

namespace General.SkinAvatarController.Interfaces {
    public interface ISkinAvatarController {
        void AddPlayerModel(ShopSkinData skinData);
        void SelectModel(string skinName);
    }
}
