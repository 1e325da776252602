using System.Collections.Generic;
using General.Shop.Bank.Data;

namespace General.Shop.Bank.Interfaces
{
    /// <summary>
    ///     Провайдер данных покупок внутри игровой валюты.
    /// </summary>
    public interface IShopIAPsDataProvider
    {
        /// <summary>
        ///     Загружает данные покупок внутри игровой валюты.
        /// </summary>
        /// <param name="iapsJsonPath">Путь до жсона с покупками внутри игровой валюты.</param>
        void LoadData(string iapsJsonPath);

        /// <summary>
        ///     Возвращает конкретную покупку.
        /// </summary>
        /// <param name="name">Имя товара.</param>
        /// <returns>Соответствующая покупка.</returns>
        ShopIAPData GetShopIAPData(string name);

        /// <summary>
        ///     Возвращает все покупки.
        /// </summary>
        /// <returns>Все покупки.</returns>
        IEnumerable<ShopIAPData> GetShopIAPDatas();
    }
}
