/*
 * Declares a provider that loads armor definitions from a JSON path and returns one by key or all
 * of them.
 */
using GameCore.Game.Common.Inventory.Armor.Data;
using System.Collections.Generic;

namespace GameCore.Game.Common.Inventory.Armor.Interfaces
{
    public interface IArmorDataProvider
    {
        void LoadData(string armorJsonPath);

        ArmorData GetArmorData(string armorKey);

        IEnumerable<ArmorData> GetAllArmorsData();
    }
}
