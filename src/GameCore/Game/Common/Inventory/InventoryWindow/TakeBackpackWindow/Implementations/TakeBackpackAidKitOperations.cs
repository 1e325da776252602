/*
 * Tracks aid-kit views in a take-from-backpack window by keeping each view in one of four state
 * lists that mirror what the view shows. OnChange handles a select toggle. It compares the
 * Selected count with the inventory's aid-kit FreeCount to disable or re-enable the Normal views.
 * Every state change passes through SetViewState, which updates the view and then moves it between
 * the lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameCore.Game.Common.Inventory.InventoryWindow.TakeBackpackWindow.Enums;
using GameCore.Game.Common.Inventory.InventoryWindow.TakeBackpackWindow.Interfaces;
using GameCore.Game.Common.Inventory.InventoryWindow.TakeBackpackWindow.Views;
using GameCore.Game.Common.Inventory.Structure.Interfaces;

namespace GameCore.Game.Common.Inventory.InventoryWindow.TakeBackpackWindow.Implementations
{
    public class TakeBackpackAidKitOperations : ITakeBackpackOperations
    {
        private readonly IInventory _inventory;
        /// <summary>
        /// The keys are fixed at construction, and SetViewState keeps each view it handles in
        /// exactly one list.
        /// </summary>
        private readonly IDictionary<EInventoryGroupBackpackItemState, IList<TakeBackpackItemView>> 
            _aidKitViewsDictionary;
        public TakeBackpackAidKitOperations(IInventory inventory)
        {
            _inventory = inventory;

            _aidKitViewsDictionary = new Dictionary<EInventoryGroupBackpackItemState, IList<TakeBackpackItemView>>
            {
                [EInventoryGroupBackpackItemState.Selected] = new List<TakeBackpackItemView>(),
                [EInventoryGroupBackpackItemState.Normal] = new List<TakeBackpackItemView>(),
                [EInventoryGroupBackpackItemState.Disabled] = new List<TakeBackpackItemView>(),
                [EInventoryGroupBackpackItemState.DisabledSelected] = new List<TakeBackpackItemView>()
            };
        }

        /// <summary>
        /// With FreeCount 2, selecting the second view moves every Normal view to Disabled.
        /// Deselecting any view returns it to Normal and re-enables every Disabled view.
        /// </summary>
        public void OnChange(TakeBackpackItemView itemView, bool isSelect)
        {
            var maxInInventory = _inventory.AidKits.FreeCount;
            if (isSelect)
            {
                SetViewState(itemView, EInventoryGroupBackpackItemState.Selected);
                var selectedCount = _aidKitViewsDictionary[EInventoryGroupBackpackItemState.Selected].Count;
                // Only an exact match disables, so this fires once, at the moment the limit is
                // reached.
                if (selectedCount == maxInInventory)
                {
                    SetStateForList(EInventoryGroupBackpackItemState.Normal, 
                        EInventoryGroupBackpackItemState.Disabled);
                }
            } else
            {
                SetViewState(itemView, EInventoryGroupBackpackItemState.Normal);
                SetStateForList(EInventoryGroupBackpackItemState.Disabled, 
                    EInventoryGroupBackpackItemState.Normal);
            }
        }

        public void SetViewState(TakeBackpackItemView itemView, EInventoryGroupBackpackItemState backpackItemState)
        {
            itemView.SetState(backpackItemState);
            MoveItemViewInBackpackDictionary(backpackItemState, itemView);
        }

        public void SetStateForList(EInventoryGroupBackpackItemState fromState, EInventoryGroupBackpackItemState toState)
        {
            // The copy is needed because SetViewState removes each view from this same list, and
            // iterating the live list while it changes would throw.
            IList<TakeBackpackItemView> removeFromDictionaryList = _aidKitViewsDictionary[fromState].ToList();
            foreach (var viewItem in removeFromDictionaryList)
            {
                SetViewState(viewItem, toState);
            }
        }

        /// <summary>
        /// Appends without calling SetState, without a duplicate check and without removing the
        /// view from other lists. The lists match the view only if the caller passes the state the
        /// view already shows.
        /// </summary>
        public void AddItemViewToDictionary(EInventoryGroupBackpackItemState dictionaryName, 
            TakeBackpackItemView itemView)
        {
            _aidKitViewsDictionary[dictionaryName].Add(itemView);
        }

        /// <summary>
        /// Leaves the view's shown state unchanged, and List.Remove drops only the first equal
        /// entry in each list.
        /// </summary>
        public void RemoveContainedElementFromAllDictionaries(TakeBackpackItemView itemView)
        {
            foreach (var dictionary in _aidKitViewsDictionary.Values)
            {
                if (dictionary.Contains(itemView))
                {
                    dictionary.Remove(itemView);
                }
            }
        }

        /// <summary>
        /// Adds the view to the target list if it is absent and removes it from the other three
        /// lists.
        /// </summary>
        private void MoveItemViewInBackpackDictionary(EInventoryGroupBackpackItemState listViewType, 
            TakeBackpackItemView itemView)
        {
            foreach (var item in _aidKitViewsDictionary)
            {
                if (item.Key == listViewType)
                {
                    if (!item.Value.Contains(itemView))
                    {
                        item.Value.Add(itemView);
                    }
                } 
                else
                {
                    if (item.Value.Contains(itemView))
                    {
                        item.Value.Remove(itemView);
                    }
                }
            }
        }

        /// <summary>
        /// Runs Disabled first, then Selected, so every view in either list ends Normal, while
        /// DisabledSelected views are not touched.
        /// </summary>
        public void UpdateViewStates()
        {
            SetStateForList(EInventoryGroupBackpackItemState.Disabled, 
                EInventoryGroupBackpackItemState.Normal);
            SetStateForList(EInventoryGroupBackpackItemState.Selected, 
                EInventoryGroupBackpackItemState.Normal);
        }

        /// <summary>
        /// Throws KeyNotFoundException for a state outside the four keys set in the constructor.
        /// </summary>
        public int GetCountOfState(EInventoryGroupBackpackItemState state)
        {
            return _aidKitViewsDictionary[state].Count;
        }

        /// <summary>
        /// Empties the lists but leaves each view's shown state as it is.
        /// </summary>
        public void Clear()
        {
            foreach (var viewsList in _aidKitViewsDictionary.Values)
            {
                viewsList.Clear();
            }
        }
    }
}
