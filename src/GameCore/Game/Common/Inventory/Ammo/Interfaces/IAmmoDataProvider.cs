/*
 * Declares a provider that loads ammo definitions from a JSON path and returns one by key, all of
 * them, or a random key.
 */
using GameCore.Game.Common.Inventory.Ammo.Data;
using System.Collections.Generic;

namespace GameCore.Game.Common.Inventory.Ammo.Interfaces
{
    public interface IAmmoDataProvider
    {
        void LoadData(string ammoJsonPath);

        AmmoData GetAmmoData(string ammoKey);

        IEnumerable<AmmoData> GetAllAmmoData();

        string GetRandomAmmoKey();
    }
}
