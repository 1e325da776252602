/*
 * Declares a provider that loads aid-kit definitions from a JSON path and then returns them by key
 * or all at once.
 */
using GameCore.Game.Common.Inventory.AidKits.Data;
using System.Collections.Generic;

namespace GameCore.Game.Common.Inventory.AidKits.Interfaces
{
    public interface IAidKitsDataProvider
    {
        void LoadData(string aidKitsJsonPath);

        AidKitData GetAidKitData(string aidKitKey);

        IEnumerable<AidKitData> GetAllAidKitsData();
    }
}
