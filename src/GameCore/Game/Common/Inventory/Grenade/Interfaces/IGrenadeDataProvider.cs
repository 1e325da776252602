/*
 * Declares a provider that loads grenade definitions from a JSON path and returns one by key, all
 * of them, or a random key.
 */
using GameCore.Game.Common.Inventory.Grenade.Data;
using System.Collections.Generic;

namespace GameCore.Game.Common.Inventory.Grenade.Interfaces
{
    public interface IGrenadeDataProvider
    {
        void LoadData(string grenadeJsonPath);

        GrenadeData GetGrenadeData(string grenadeKey);

        IEnumerable<GrenadeData> GetAllGrenadeData();

        string GetRandomGrenadeKey();
    }
}
