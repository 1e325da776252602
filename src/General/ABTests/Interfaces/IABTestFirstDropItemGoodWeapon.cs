/*
 * Contract with an Initialize step and a method that receives, as a sequence, the drop items found
 * in an area.
 */
using GameCore.Game.Common.DropItems.Items.Interfaces;

namespace General.ABTests.Interfaces
{
    #region

    #endregion

    public interface IABTestFirstDropItemGoodWeapon
    {
        void Initialize();

        void TryAddWeaponToFirstDropItem(System.Collections.Generic.IEnumerable<IDropItem> dropItemsInArea);
    }
}
