/*
 * Tracks weapon item views in a take-backpack window, grouped by state and then by item name, so
 * same-named weapons can be enabled or disabled together. OnChange moves the clicked view, then
 * disables normal views depending on whether a weapon is already equipped and how many views are
 * selected. On deselection it re-enables names that have no selected view and disables again the
 * names of weapons already in the inventory. AddItemViewToDictionary registers each name under all
 * four states, and the name-indexed lookups elsewhere depend on that. UpdateViewStates rebuilds
 * the states from the equipped weapons and the disabled-selected views, and Clear drops all names.
 */
using System.Collections.Generic;
using System.Linq;
using GameCore.Game.Common.Inventory.InventoryWindow.TakeBackpackWindow.Enums;
using GameCore.Game.Common.Inventory.InventoryWindow.TakeBackpackWindow.Interfaces;
using GameCore.Game.Common.Inventory.InventoryWindow.TakeBackpackWindow.Views;
using GameCore.Game.Common.Inventory.Structure.Interfaces;

namespace GameCore.Game.Common.Inventory.InventoryWindow.TakeBackpackWindow.Implementations
{
    public class TakeBackpackWeaponsOperations : ITakeBackpackOperations
    {
        /// <summary>
        /// Maps state, then item name, to the views of that name in that state; each view is kept
        /// in exactly one of these lists.
        /// </summary>
        private readonly IDictionary<EInventoryGroupBackpackItemState, IDictionary<string, IList<TakeBackpackItemView>>> _weaponsViewsDictionary;
        private readonly IInventory _inventory;

        public TakeBackpackWeaponsOperations(IInventory inventory)
        {
            _inventory = inventory;
            _weaponsViewsDictionary = new Dictionary<EInventoryGroupBackpackItemState, IDictionary<string, IList<TakeBackpackItemView>>>()
                {
                    {EInventoryGroupBackpackItemState.Selected, new Dictionary<string, IList<TakeBackpackItemView>>()},
                    {EInventoryGroupBackpackItemState.Normal, new Dictionary<string, IList<TakeBackpackItemView>>()},
                    {EInventoryGroupBackpackItemState.Disabled, new Dictionary<string, IList<TakeBackpackItemView>>()},
                    {EInventoryGroupBackpackItemState.DisabledSelected, new Dictionary<string, IList<TakeBackpackItemView>>()}
                };
        }

        public void OnChange(TakeBackpackItemView itemView, bool isSelect)
        {
            int freeCount = _inventory.Weapons.FreeCount;
            int maxCount = _inventory.Weapons.MaxItemsCount;

            if(isSelect)
            {
                SetViewState(itemView, EInventoryGroupBackpackItemState.Selected);

                // Fewer free slots than the maximum means a weapon is already equipped, so any
                // selection disables every remaining normal view.
                if(freeCount < maxCount)
                {
                    SetStateForDictionary(EInventoryGroupBackpackItemState.Normal, EInventoryGroupBackpackItemState.Disabled);
                }
                else if(freeCount == maxCount)
                {
                    var countSelectedViews = GetViewsCount(EInventoryGroupBackpackItemState.Selected);

                    // Example with 2 slots, both free: selecting a view named Pistol gives a count
                    // of 1, so only the other normal Pistol views are disabled. Selecting a Rifle
                    // next brings the count to 2, and all normal views are disabled.
                    if (countSelectedViews < maxCount)
                    {
                        // The lookup by itemView.Name succeeds because SetViewState has just
                        // registered that name in every state dictionary.
                        SetStateForList
                            (_weaponsViewsDictionary[EInventoryGroupBackpackItemState.Normal][itemView.Name], EInventoryGroupBackpackItemState.Disabled);
                    }
                    else if (countSelectedViews == maxCount)
                    {
                        SetStateForDictionary(EInventoryGroupBackpackItemState.Normal, EInventoryGroupBackpackItemState.Disabled);
                    }
                }
            }
            else
            {
                SetViewState(itemView, EInventoryGroupBackpackItemState.Normal);
                // The order matters: names with no selected view are re-enabled first. Names of
                // weapons already in the inventory are then disabled again, so they stay
                // unavailable.
                SetDisabledToNormalDependingOnSelectedViews();
                SetNormalToDisabledDependingOnEquipedWeapons();
            }
        }

        public void SetViewState(TakeBackpackItemView itemView, EInventoryGroupBackpackItemState backpackItemState)
        {
            itemView.SetState(backpackItemState);
            MoveItemViewToDictionary(backpackItemState, itemView);
        }

        private void SetStateForDictionary(EInventoryGroupBackpackItemState fromState, EInventoryGroupBackpackItemState toState)
        {
            foreach (var viewList in _weaponsViewsDictionary[fromState].Values)
            {
                SetStateForList(viewList, toState);
            }
        }

        public void SetStateForList(IList<TakeBackpackItemView> viewList, EInventoryGroupBackpackItemState state)
        {
            // Iterates a copy because SetViewState removes each view from the list being iterated.
            foreach (TakeBackpackItemView itemView in viewList.ToList())
            {
                SetViewState(itemView, state);
            }
        }

        public void SetStateForList(EInventoryGroupBackpackItemState fromState, EInventoryGroupBackpackItemState toState)
        {

        }

        private void SetDisabledToNormalDependingOnSelectedViews()
        {
            // Only the lists change inside this loop. The name keys already exist in every state,
            // so the dictionary being enumerated is not modified.
            foreach (var disabledView in _weaponsViewsDictionary[EInventoryGroupBackpackItemState.Disabled])
            {
                // The same name key exists under Selected because AddItemViewToDictionary adds
                // each name to all four states.
                if (_weaponsViewsDictionary[EInventoryGroupBackpackItemState.Selected][disabledView.Key].Count == 0)
                {
                    SetStateForList(disabledView.Value, EInventoryGroupBackpackItemState.Normal);
                }
            }
        }

        private void SetNormalToDisabledDependingOnEquipedWeapons()
        {
            // Equipped items are matched to views by the item data's Name. The ContainsKey check
            // skips equipped weapons that have no view.
            IEnumerable<IInventoryItemData> equipedData = _inventory.Weapons.GetContainsItems().Select(i => i.Data);
            foreach (IInventoryItemData data in equipedData)
            {
                if (_weaponsViewsDictionary[EInventoryGroupBackpackItemState.Normal].ContainsKey(data.Name))
                {
                    SetStateForList(_weaponsViewsDictionary[EInventoryGroupBackpackItemState.Normal][data.Name], EInventoryGroupBackpackItemState.Disabled);
                }
            }
        }

        private void SetNormalToDisableDependingOnDisabledSelectedWeapons()
        {
            foreach (var item in _weaponsViewsDictionary[EInventoryGroupBackpackItemState.DisabledSelected])
            {
                // If a name has any disabled-selected view, the normal views of that name are
                // disabled.
                if (item.Value.Count != 0)
                {
                    SetStateForList(_weaponsViewsDictionary[EInventoryGroupBackpackItemState.Normal][item.Key], EInventoryGroupBackpackItemState.Disabled);
                }
            }
        }

        private void MoveItemViewToDictionary(EInventoryGroupBackpackItemState dictionaryViewType, TakeBackpackItemView itemView)
        {
            // Adds the view to the target state and removes it from all others, leaving it in a
            // single list.
            foreach (var dictionary in _weaponsViewsDictionary)
            {
                if(dictionary.Key == dictionaryViewType)
                {
                    AddItemViewToDictionary(dictionary.Key, itemView);
                }
                else
                {
                    RemoveContainedElementFromDictionary(dictionary.Key, itemView);
                }
            }
        }

        public void AddItemViewToDictionary(EInventoryGroupBackpackItemState dictionaryName, TakeBackpackItemView itemView)
        {
            string itemName = itemView.Name;

            // Registers the name with an empty list in every state dictionary, so later lookups by
            // name in any state find a key.
            foreach (var dictionaryElement in _weaponsViewsDictionary.Values)
            {
                if (!dictionaryElement.ContainsKey(itemName))
                {
                    dictionaryElement.Add(itemName, new List<TakeBackpackItemView>());
                }
            }

            if (!_weaponsViewsDictionary[dictionaryName][itemName].Contains(itemView))
            {
                _weaponsViewsDictionary[dictionaryName][itemName].Add(itemView);
            }
        }

        public void RemoveContainedElementFromAllDictionaries(TakeBackpackItemView itemView)
        {
            foreach (var dictionary in _weaponsViewsDictionary)
            {
                RemoveContainedElementFromDictionary(dictionary.Key, itemView);
            }
        }

        private void RemoveContainedElementFromDictionary(EInventoryGroupBackpackItemState dictionaryName, TakeBackpackItemView itemView)
        {
            // Throws KeyNotFoundException if the view's name was never registered through
            // AddItemViewToDictionary.
            if(_weaponsViewsDictionary[dictionaryName][itemView.Name].Contains(itemView))
            {
                _weaponsViewsDictionary[dictionaryName][itemView.Name].Remove(itemView);
            }
        }

        private int GetViewsCount(EInventoryGroupBackpackItemState state)
        {
            int count = 0;
            // Sums the counts across all names, so the result covers every weapon view in that
            // state.
            foreach (var stateList in _weaponsViewsDictionary[state].Values)
            {
                count += stateList.Count;
            }
            return count;
        }

        public void UpdateViewStates()
        {
            // Resets disabled and selected views to normal, then reapplies the two disabling rules
            // from the current inventory and the disabled-selected lists.
            SetStateForDictionary(EInventoryGroupBackpackItemState.Disabled, EInventoryGroupBackpackItemState.Normal); 
            SetStateForDictionary(EInventoryGroupBackpackItemState.Selected, EInventoryGroupBackpackItemState.Normal);
            SetNormalToDisabledDependingOnEquipedWeapons();
            SetNormalToDisableDependingOnDisabledSelectedWeapons();
        }

        public int GetCountOfState(EInventoryGroupBackpackItemState state)
        {
            return GetViewsCount(state);
        }

        public void Clear()
        {
            foreach (var stateDictionary in _weaponsViewsDictionary)
            {
                // Clears the inner name dictionaries, removing the name keys too, so views must be
                // registered again before any lookup by name.
                stateDictionary.Value.Clear();
            }
        }
    }
}
