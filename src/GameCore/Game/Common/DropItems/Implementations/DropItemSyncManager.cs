/*
 * Mirrors drop item changes between clients through dictionary network events. Creation and take
 * are sent by callers, while inner-item add and remove arrive from mediator events. Every message
 * carries the item type, position and serialised value and goes to other clients only. Incoming
 * events of the four drop kinds either rebuild an item through the factory or find the local copy
 * by position and apply the change through paths that do not send again. Initialize hooks the
 * events and Dispose unhooks them.
 */
using System.Collections.Generic;
using GameCore.Enums;
using GameCore.Game.Common.DropItems.Enums;
using GameCore.Game.Common.DropItems.Interfaces;
using GameCore.Game.Common.DropItems.Items.Interfaces;
using GameCore.Game.Common.Inventory.Structure.Implementations;
using GameCore.Game.Common.Inventory.Structure.Interfaces;
using Network.Interfaces;
using UnityEngine;

namespace GameCore.Game.Common.DropItems.Implementations
{
    public class DropItemSyncManager : IDropItemSyncManager
    {
        /// <summary>
        /// Byte keys of the event payload; sender and receiver have to agree on them.
        /// </summary>
        private const byte TypeKey = 0;
        private const byte PositionKey = 1;
        private const byte ValueKey = 2;

        private readonly INetworkEventSystem _networkEventSystem;
        private readonly IDropItemFactory _dropItemFactory;
        private readonly IDropItemMediator _dropItemMediator;

        public DropItemSyncManager(INetworkEventSystem networkEventSystem, IDropItemFactory dropItemFactory, IDropItemMediator dropItemMediator)
        {
            _networkEventSystem = networkEventSystem;
            _dropItemFactory = dropItemFactory;
            _dropItemMediator = dropItemMediator;
        }

        public void Initialize()
        {
            _networkEventSystem.OnReciveDictionaryEvent += OnReciveDictionaryEvent;
            _dropItemMediator.OnAddInnerItem += SendAddInnerItem;
            _dropItemMediator.OnRemoveInnerItem += SendRemoveInnerItem;
        }

        public void SendCreateItem(IDropItem dropItem)
        {
            Send(ENetworkEvents.CreateDropItem, dropItem.Position, dropItem.Value, (int)dropItem.ItemType);
        }

        public void SendTakeItem(IDropItem dropItem)
        {
            // A take carries no contents, so the value slot is null.
            Send(ENetworkEvents.TakeDropItem, dropItem.Position, null, (int)dropItem.ItemType);
        }

        public void Dispose()
        {
            _networkEventSystem.OnReciveDictionaryEvent -= OnReciveDictionaryEvent;
            _dropItemMediator.OnAddInnerItem -= SendAddInnerItem;
            _dropItemMediator.OnRemoveInnerItem -= SendRemoveInnerItem;
        }

        private void SendAddInnerItem(IDropItem dropItem, IInventoryItemData itemData)
        {
            Send(ENetworkEvents.AddInnerItem, dropItem.Position, itemData.Serialize(), (int)dropItem.ItemType);
        }

        private void SendRemoveInnerItem(IDropItem dropItem, IInventoryItemData itemData)
        {
            Send(ENetworkEvents.RemoveInnerItem, dropItem.Position, itemData.Serialize(), (int)dropItem.ItemType);
        }

        private void Send(byte eventId, Vector3 position, string value, int itemType)
        {
            var content = new Dictionary<byte, object>
            {
                [TypeKey] = itemType,
                [PositionKey] = position,
                [ValueKey] = value
            };
            // Sent to others only, because the sender has already applied the change locally.
            _networkEventSystem.RaiseEvent(eventId, content, ETargetGroup.Others);
        }

        private void OnReciveDictionaryEvent(byte eventId, IDictionary<byte, object> content, int senderId)
        {
            if (eventId != ENetworkEvents.CreateDropItem && eventId != ENetworkEvents.TakeDropItem
                && eventId != ENetworkEvents.AddInnerItem && eventId != ENetworkEvents.RemoveInnerItem)
                return;

            // Drop items have no id; position is their identity across clients, matched later
            // within the mediator's 0.1-unit tolerance.
            var position = (Vector3)content[PositionKey];
            var value = content[ValueKey] as string;

            if (eventId == ENetworkEvents.CreateDropItem)
            {
                // Any type other than WeaponBackpackStart is rebuilt as a character drop.
                var dropItem = (EDropItemType)(int)content[TypeKey] == EDropItemType.WeaponBackpackStart
                    ? _dropItemFactory.CreateDropStartItem(position, value)
                    : _dropItemFactory.CreateDropCharacterItem(position, value);
                // Build registers the remote item locally; nothing is sent back, so creation does
                // not echo.
                dropItem.Build(_dropItemMediator, this);
                return;
            }

            var target = _dropItemMediator.GetDropItemByPosition(position);
            // Events for a position with no local item are dropped.
            if (target == null)
                return;

            if (eventId == ENetworkEvents.TakeDropItem)
                target.DestroyWithoutSync();
            else if (eventId == ENetworkEvents.AddInnerItem)
                target.AddInnerItem(new InventoryItemData(value));
            else
                target.RemoveInnerItem(new InventoryItemData(value));
        }
    }
}
