/*
 * Declares the bookkeeping behind the take-backpack window. Item views are filed under
 * EInventoryGroupBackpackItemState keys in what the members call dictionaries. Views are moved
 * between states one at a time or per list, counted per state, and cleared.
 * RemoveContainedElementFromAllDictionaries takes a view out of every state at once.
 */
using GameCore.Game.Common.Inventory.InventoryWindow.TakeBackpackWindow.Enums;
using GameCore.Game.Common.Inventory.InventoryWindow.TakeBackpackWindow.Views;

namespace GameCore.Game.Common.Inventory.InventoryWindow.TakeBackpackWindow.Interfaces
{
    public interface ITakeBackpackOperations
    {
        void OnChange(TakeBackpackItemView itemView, bool isSelect);
        void SetViewState(TakeBackpackItemView itemView, EInventoryGroupBackpackItemState backpackItemState);
        void SetStateForList(EInventoryGroupBackpackItemState fromState, EInventoryGroupBackpackItemState toState);
        void AddItemViewToDictionary(EInventoryGroupBackpackItemState dictionaryName, TakeBackpackItemView itemView);
        void RemoveContainedElementFromAllDictionaries(TakeBackpackItemView itemView);
        void UpdateViewStates();
        int GetCountOfState(EInventoryGroupBackpackItemState state);
        void Clear();
    }
}
