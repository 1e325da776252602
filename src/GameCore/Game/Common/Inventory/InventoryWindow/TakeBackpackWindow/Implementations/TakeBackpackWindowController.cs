/*
 * Drives the take-from-backpack window. It keeps one pooled item view per received item and groups
 * those views by item type through per-type operations objects. It tells the window view to show,
 * hide, attach rows and resize by raising binder events. BinderInitialize must run before Add,
 * Remove, Show or Close, since they raise events on the binder, and Initialize must run before
 * Add, since each view is registered with the operations object for its type. Draw syncs the shown
 * views with a new item set, and the Take button hands Selected items to the callback set by
 * SetOnTakeSelectedItems, then recomputes view states, capping ammo, aid kits and armor against
 * free inventory space.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using GameCore.Game.Common.DropItems.Items.Interfaces;
using GameCore.Game.Common.Enums;
using GameCore.Game.Common.Inventory.InventoryWindow.TakeBackpackWindow.Enums;
using GameCore.Game.Common.Inventory.InventoryWindow.TakeBackpackWindow.Interfaces;
using GameCore.Game.Common.Inventory.InventoryWindow.TakeBackpackWindow.Views;
using GameCore.Game.Common.Inventory.Structure.Enums;
using GameCore.Game.Common.Inventory.Structure.Interfaces;
using Engine.Extensions.WindowController.Interfaces;
using Engine.Extensions.WindowFSM.Interfaces;
using Engine.LBV.Interfaces;
using Engine.PluginWrappers.Localization.Interfaces;
using General.Pool.Interfaces;

namespace GameCore.Game.Common.Inventory.InventoryWindow.TakeBackpackWindow.Implementations {
    public class TakeBackpackWindowController : ITakeBackpackWindowController, ILogic<ETakeBackpackWindowLogicUnit>, IWindow {
        private const string BackpackItemPrefabName = "TakeBackpackItem";

        private readonly IPoolWrapper _poolWrapper;
        private readonly IWindowFSM<EGameWindowType> _windowFsm;
        private readonly ITranslator _translator;
        private readonly IDictionary<EInventoryItemType, ITakeBackpackOperations> _operationsDictionary;
        /// <summary>
        /// Maps each shown item to its view. The keys are exactly the items on screen, and Add,
        /// Remove and Close keep this map in step with the operations objects.
        /// </summary>
        private readonly IDictionary<IInventoryItemData, TakeBackpackItemView> _dataDictionary;
        /// <summary>
        /// Set by Initialize; its free counts cap selection in UpdateItemViewsStates.
        /// </summary>
        private IInventory _inventory;
        private Action<IEnumerable<IInventoryItemData>> _onTake;
        private IBinder<ETakeBackpackWindowLogicUnit> _binder;

        public TakeBackpackWindowController(IPoolWrapper poolWrapper, IWindowFSM<EGameWindowType> windowFsm,
            ITranslator translator) {
            _poolWrapper = poolWrapper;
            _windowFsm = windowFsm;
            _translator = translator;
            _operationsDictionary = new Dictionary<EInventoryItemType, ITakeBackpackOperations>();
            _dataDictionary = new Dictionary<IInventoryItemData, TakeBackpackItemView>();
        }

        public bool IsOpen { get; private set; }

        public void BinderInitialize(IBinder<ETakeBackpackWindowLogicUnit> binder) {
            _binder = binder;

            _binder.AddListenerObject(ETakeBackpackWindowLogicUnit.CloseButtonPress, OnCloseButtonPress);
            _binder.AddListenerObject(ETakeBackpackWindowLogicUnit.TakeButtonPress, OnTakeButtonPress);
        }

        /// <summary>
        /// Creates one operations object per handled item type, all sharing the inventory. Calling
        /// this twice throws, because Dictionary.Add rejects repeated type keys, and an item of a
        /// type not added here fails the lookups in Add, Remove and SetItemViewState.
        /// </summary>
        public void Initialize(IInventory inventory) {
            _inventory = inventory;
            _operationsDictionary.Add(EInventoryItemType.Weapon, new TakeBackpackWeaponsOperations(_inventory));
            _operationsDictionary.Add(EInventoryItemType.Ammo, new TakeBackpackAmmoOperations(_inventory));
            _operationsDictionary.Add(EInventoryItemType.AidKit, new TakeBackpackAidKitOperations(_inventory));
            _operationsDictionary.Add(EInventoryItemType.Armor, new TakeBackpackArmorOperations(_inventory));
        }

        /// <summary>
        /// Diffs the shown items against receivedData. Views for items no longer present are
        /// removed, new items get a view, and items present in both keep their view and state but
        /// get fresh data. receivedData is enumerated once per shown item by Contains and once more
        /// by the second loop, so a lazily built sequence is re-evaluated each time.
        /// </summary>
        public void Draw(IEnumerable<IInventoryItemData> receivedData) {
            // Copies the keys first, since Remove changes the dictionary being walked.
            foreach (var itemData in _dataDictionary.Keys.ToArray()) {
                if (!receivedData.Contains(itemData)) {
                    Remove(itemData);
                    _dataDictionary.Remove(itemData);
                }
            }

            foreach (var itemData in receivedData) {
                if (!_dataDictionary.ContainsKey(itemData)) {
                    Add(itemData);
                } else {
                    UpdateItemData(itemData);
                }
            }
        }

        /// <summary>
        /// Flattens the items of all drop items into one list and syncs to it; for example, two
        /// drops holding 2 and 3 items give five rows.
        /// </summary>
        public void Draw(IEnumerable<IDropItem> dropItems) {
            var receivedData = new List<IInventoryItemData>();
            foreach (var dropItem in dropItems) {
                foreach (var itemData in dropItem.GetItems()) {
                    receivedData.Add(itemData);
                }
            }

            Draw(receivedData);
        }

        /// <summary>
        /// Items with no view are ignored; otherwise the operations object for the item's type
        /// applies the state.
        /// </summary>
        public void SetItemViewState(IInventoryItemData itemData, EInventoryGroupBackpackItemState state) {
            if (_dataDictionary.ContainsKey(itemData)) {
                _operationsDictionary[itemData.ItemType].SetViewState(_dataDictionary[itemData], state);
            }
        }

        /// <summary>
        /// Adding an item that already has a view does nothing.
        /// </summary>
        public void Add(IInventoryItemData itemData) {
            if (!_dataDictionary.ContainsKey(itemData)) {
                // Spawned at the origin with no parent; the AttachObject event below moves it
                // under the list content.
                var gameObject = _poolWrapper.Spawn(BackpackItemPrefabName, Vector3.zero, null);
                var takeBackpackItemView = gameObject.GetComponent<TakeBackpackItemView>();
                takeBackpackItemView.Initialize(_poolWrapper, _translator);
                // SetData must run before the operations lookup, because it sets the view's Type,
                // which is used as the key.
                takeBackpackItemView.SetData(itemData);
                _operationsDictionary[takeBackpackItemView.Type].AddItemViewToDictionary(
                    EInventoryGroupBackpackItemState.Normal, takeBackpackItemView);
                takeBackpackItemView.SetOnItemSelectedChange(OnItemSelectedChange);
                _dataDictionary.Add(itemData, takeBackpackItemView);
                // Attaching comes before the resize so that the new row is counted among the
                // content's children.
                _binder.InvokeEvent(ETakeBackpackWindowLogicUnit.AttachObject, takeBackpackItemView);
                _binder.InvokeEvent(ETakeBackpackWindowLogicUnit.UpdateViewportSize, null);
            }
        }

        private void OnItemSelectedChange(TakeBackpackItemView itemView, bool isSelect) {
            _operationsDictionary[itemView.Type].OnChange(itemView, isSelect);
        }

        /// <summary>
        /// Detaches the view from every state list of its type's operations object before returning
        /// it to the pool, then resizes the list. Unknown items are ignored.
        /// </summary>
        public void Remove(IInventoryItemData itemData) {
            if (_dataDictionary.ContainsKey(itemData)) {
                var itemView = _dataDictionary[itemData];
                _operationsDictionary[itemData.ItemType].RemoveContainedElementFromAllDictionaries(itemView);
                itemView.Despawn();
                _dataDictionary.Remove(itemData);
                _binder.InvokeEvent(ETakeBackpackWindowLogicUnit.UpdateViewportSize, null);
            }
        }

        /// <summary>
        /// Only refreshes the shown data; the view's state and its place in the operations lists
        /// stay as they are.
        /// </summary>
        private void UpdateItemData(IInventoryItemData itemData) {
            _dataDictionary[itemData].SetData(itemData);
        }

        public void Show() {
            _binder.InvokeEvent(ETakeBackpackWindowLogicUnit.Show, null);
            IsOpen = true;
        }

        /// <summary>
        /// Returns every view to the pool, empties all operations objects and hides the window, so
        /// the next Show starts with an empty list.
        /// </summary>
        public void Close() {
            foreach (var itemData in _dataDictionary.Keys.ToArray()) {
                Remove(itemData);
            }

            foreach (var operations in _operationsDictionary.Values) {
                operations.Clear();
            }

            _binder.InvokeEvent(ETakeBackpackWindowLogicUnit.Hide, null);
            IsOpen = false;
        }

        /// <summary>
        /// Collects the items whose views are Selected; DisabledSelected items are not included.
        /// The query is deferred, so it is evaluated whenever the callback enumerates it and reads
        /// the view states at that moment.
        /// </summary>
        private void OnTakeButtonPress(object someObject) {
            var itemsData = _dataDictionary.Where(d => d.Value.CurrentState ==
                EInventoryGroupBackpackItemState.Selected).Select(d => d.Key);
            _onTake?.Invoke(itemsData);
            UpdateItemViewsStates();
        }

        /// <summary>
        /// Hands over the current selection exactly as the Take button would, then moves the window
        /// state machine to the no-window state.
        /// </summary>
        private void OnCloseButtonPress(object someObject) {
            OnTakeButtonPress(someObject);
            _windowFsm.Advance(EGameWindowType.NothingWindow);
        }

        public void SetOnTakeSelectedItems(Action<IEnumerable<IInventoryItemData>> onTake) {
            _onTake = onTake;
        }

        /// <summary>
        /// Lets each operations object refresh its views, then caps ammo, aid kits and armor
        /// against the free space in the inventory. Weapons get no such cap here.
        /// </summary>
        public void UpdateItemViewsStates() {
            foreach (var operations in _operationsDictionary.Values) {
                operations.UpdateViewStates();
            }

            var operationsAmmo = _operationsDictionary[EInventoryItemType.Ammo];
            var operationsAidKit = _operationsDictionary[EInventoryItemType.AidKit];
            var operationsArmor = _operationsDictionary[EInventoryItemType.Armor];

            // For example, with Ammos.FreeCount at 2 and two ammo views in DisabledSelected, the
            // count 2 reaches the limit and both SetStateForList calls run, passing Selected and
            // then Normal, each with Disabled. With only one such view, nothing changes.
            if (operationsAmmo.GetCountOfState(EInventoryGroupBackpackItemState.DisabledSelected) >=
                _inventory.Ammos.FreeCount) {
                operationsAmmo.SetStateForList(EInventoryGroupBackpackItemState.Selected,
                    EInventoryGroupBackpackItemState.Disabled);
                operationsAmmo.SetStateForList(EInventoryGroupBackpackItemState.Normal,
                    EInventoryGroupBackpackItemState.Disabled);
            }

            if (operationsAidKit.GetCountOfState(EInventoryGroupBackpackItemState.DisabledSelected) >=
                _inventory.AidKits.FreeCount) {
                operationsAidKit.SetStateForList(EInventoryGroupBackpackItemState.Selected,
                    EInventoryGroupBackpackItemState.Disabled);
                operationsAidKit.SetStateForList(EInventoryGroupBackpackItemState.Normal,
                    EInventoryGroupBackpackItemState.Disabled);
            }

            if (operationsArmor.GetCountOfState(EInventoryGroupBackpackItemState.DisabledSelected) >=
                _inventory.Armor.FreeCount) {
                operationsArmor.SetStateForList(EInventoryGroupBackpackItemState.Selected,
                    EInventoryGroupBackpackItemState.Disabled);
                operationsArmor.SetStateForList(EInventoryGroupBackpackItemState.Normal,
                    EInventoryGroupBackpackItemState.Disabled);
            }
        }
    }
}
