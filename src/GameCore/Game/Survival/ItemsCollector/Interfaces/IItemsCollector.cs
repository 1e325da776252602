/*
 * Per-frame collector bound to the local player by Initialize; it is handed the drop items in an
 * area and collects items from them.
 */
using System.Collections.Generic;
using Engine.Extensions.Unity.Interfaces;
using GameCore.Game.Common.Characters.Player.Interfaces;
using GameCore.Game.Common.DropItems.Items.Interfaces;

namespace GameCore.Game.Survival.ItemsCollector.Interfaces
{
    public interface IItemsCollector :
        IUpdatable
    {
        void Initialize(IPlayer localPlayer);
        void CollectItemsInArea(IEnumerable<IDropItem> dropItemsInArea);
    }
}
