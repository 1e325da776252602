/*
 * Tracks armor item views in a take-backpack window with one list per state and keeps each list
 * matched to the state shown on its views. OnChange moves the clicked view, then disables the
 * remaining normal views once the selected count reaches the armor group's free slot count, and
 * re-enables them on deselection. Views enter the lists through AddItemViewToDictionary or
 * SetViewState, and UpdateViewStates or Clear reset them.
 */
using System.Collections.Generic;
using System.Linq;
using GameCore.Game.Common.Inventory.InventoryWindow.TakeBackpackWindow.Enums;
using GameCore.Game.Common.Inventory.InventoryWindow.TakeBackpackWindow.Interfaces;
using GameCore.Game.Common.Inventory.InventoryWindow.TakeBackpackWindow.Views;
using GameCore.Game.Common.Inventory.Structure.Interfaces;

namespace GameCore.Game.Common.Inventory.InventoryWindow.TakeBackpackWindow.Implementations
{
    public class TakeBackpackArmorOperations : ITakeBackpackOperations
    {
        private readonly IInventory _inventory;
        /// <summary>
        /// Maps each state to the views currently in it; views move between these lists as their
        /// state changes.
        /// </summary>
        private readonly IDictionary<EInventoryGroupBackpackItemState, IList<TakeBackpackItemView>> _armorViewsDictionary;

        public TakeBackpackArmorOperations(IInventory inventory)
        {
            _inventory = inventory;
            _armorViewsDictionary = new Dictionary<EInventoryGroupBackpackItemState, IList<TakeBackpackItemView>>()
                {
                    {EInventoryGroupBackpackItemState.Selected, new List<TakeBackpackItemView>()},
                    {EInventoryGroupBackpackItemState.Normal, new List<TakeBackpackItemView>()},
                    {EInventoryGroupBackpackItemState.Disabled, new List<TakeBackpackItemView>()},
                    {EInventoryGroupBackpackItemState.DisabledSelected, new List<TakeBackpackItemView>()}
                };
        }

        public void OnChange(TakeBackpackItemView itemView, bool isSelect)
        {
            // The number of free armor slots limits how many views may be selected at once.
            int freeCount = _inventory.Armor.FreeCount;

            if(isSelect)
            {
                SetViewState(itemView, EInventoryGroupBackpackItemState.Selected);

                int currentCountSelectedViews = _armorViewsDictionary[EInventoryGroupBackpackItemState.Selected].Count;
                // Example: with 2 free slots, the first selection gives a count of 1 and changes
                // nothing else. The second gives 2, so every still-normal view is disabled to
                // block a third choice.
                if (currentCountSelectedViews == freeCount)
                {
                    SetStateForList(EInventoryGroupBackpackItemState.Normal, EInventoryGroupBackpackItemState.Disabled);
                }
            }
            else
            {
                SetViewState(itemView, EInventoryGroupBackpackItemState.Normal);
                // A deselection always reopens a slot, so every disabled view returns to normal.
                SetStateForList(EInventoryGroupBackpackItemState.Disabled, EInventoryGroupBackpackItemState.Normal);
            }
        }

        /// <summary>
        /// Changes the visual state and the list membership together so the two stay matched.
        /// </summary>
        public void SetViewState(TakeBackpackItemView itemView,
            EInventoryGroupBackpackItemState backpackItemState)
        {
            itemView.SetState(backpackItemState);
            MoveItemViewInBackpackDictionary(backpackItemState, itemView);
        }

        public void SetStateForList(EInventoryGroupBackpackItemState fromState, EInventoryGroupBackpackItemState toState)
        {
            // Iterates a copy because SetViewState removes each view from the fromState list
            // during the loop.
            foreach (TakeBackpackItemView itemView in _armorViewsDictionary[fromState].ToList())
            {
                SetViewState(itemView, toState);
            }
        }

        /// <summary>
        /// Appends only; it neither sets the view's visual state nor removes the view from other
        /// state lists.
        /// </summary>
        public void AddItemViewToDictionary(EInventoryGroupBackpackItemState dictionaryName, TakeBackpackItemView itemView)
        {
            _armorViewsDictionary[dictionaryName].Add(itemView);
        }

        public void RemoveContainedElementFromAllDictionaries(TakeBackpackItemView itemView)
        {
            foreach (var viewList in _armorViewsDictionary.Values)
            {
                if (viewList.Contains(itemView))
                {
                    viewList.Remove(itemView);
                }
            }
        }

        /// <summary>
        /// Adds the view to the target state's list if absent and removes it from every other list,
        /// leaving it in exactly one list.
        /// </summary>
        private void MoveItemViewInBackpackDictionary
            (EInventoryGroupBackpackItemState listViewType, TakeBackpackItemView itemView)
        {
            foreach (var dictionaryElement in _armorViewsDictionary)
            {
                if (dictionaryElement.Key == listViewType)
                {
                    if (!dictionaryElement.Value.Contains(itemView))
                    {
                        dictionaryElement.Value.Add(itemView);
                    }
                }
                else if (dictionaryElement.Value.Contains(itemView))
                {
                    dictionaryElement.Value.Remove(itemView);
                }
            }
        }

        public void UpdateViewStates()
        {
            // Returns disabled and selected views to normal; views in the disabled-selected list
            // are left as they are.
            SetStateForList(EInventoryGroupBackpackItemState.Disabled, EInventoryGroupBackpackItemState.Normal);
            SetStateForList(EInventoryGroupBackpackItemState.Selected, EInventoryGroupBackpackItemState.Normal);
        }

        public int GetCountOfState(EInventoryGroupBackpackItemState state)
        {
            return _armorViewsDictionary[state].Count;
        }

        /// <summary>
        /// Empties every list but keeps all four state keys, so later lookups by state still find a
        /// list.
        /// </summary>
        public void Clear()
        {
             foreach (var viewList in _armorViewsDictionary.Values)
            {
                viewList.Clear();
            }
        }
    }
}
