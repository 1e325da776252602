/*
 * Contract for loading shop skin records from a JSON file path, then finding one by name or SKU,
 * or enumerating all of them.
 */
using General.ShopSkinsDataProvider.Data;

namespace General.ShopSkinsDataProvider.Interfaces {
    public interface IShopSkinsDataProvider {
        void LoadData(string skinsJsonPath);

        ShopSkinData GetShopSkinDataByName(string name);
        ShopSkinData GetShopSkinDataBySKU(string sku);
        System.Collections.Generic.IEnumerable<ShopSkinData> GetShopSkinDatas();
    }
}
