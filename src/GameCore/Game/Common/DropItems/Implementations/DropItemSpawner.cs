/*
 * Places drop items at free spawn points and ties each one to the mediator and the sync manager. A
 * start box gets random loot, is moved to a point at least 2 units from any character, registered,
 * and then announced to other clients. Character drops take a given position and serialised
 * contents and are registered but not announced here.
 */
using GameCore.Game.Common.DropItems.Interfaces;
using GameCore.Game.Common.DropItems.Items.Interfaces;
using GameCore.Game.Survival.SpawnPoints.Interfaces;
using UnityEngine;

namespace GameCore.Game.Common.DropItems.Implementations
{
    public class DropItemSpawner : IDropItemSpawner
    {
        private const float MinDistanceToCharacters = 2f;

        private readonly IDropItemFactory _dropItemFactory;
        private readonly IDropItemMediator _dropItemMediator;
        private readonly IDropItemSyncManager _dropItemSyncManager;
        private readonly ISpawnPointProviderDropItem _spawnPointProvider;

        public DropItemSpawner(IDropItemFactory dropItemFactory, IDropItemMediator dropItemMediator,
            IDropItemSyncManager dropItemSyncManager, ISpawnPointProviderDropItem spawnPointProvider)
        {
            _dropItemFactory = dropItemFactory;
            _dropItemMediator = dropItemMediator;
            _dropItemSyncManager = dropItemSyncManager;
            _spawnPointProvider = spawnPointProvider;
        }

        public void CreateAndSpawnDropItems(int count)
        {
            foreach (var spawnPoint in _spawnPointProvider.GetRandomFreeSpawnPoints(count, MinDistanceToCharacters))
                SpawnStartItem(spawnPoint.Position);

            // Raised once, after all boxes of the batch exist, so listeners see the full set.
            _dropItemMediator.RaiseOnItemsCreated();
        }

        public void CreateAndSpawnDropItem()
        {
            SpawnStartItem(GetSpawnPosition());
        }

        public IDropItem CreateAndSpawnDropItem(Vector3 position, string value)
        {
            // Character drops use the WeaponBackpackPlayer type, which receivers map back to
            // CreateDropCharacterItem.
            var dropItem = _dropItemFactory.CreateDropCharacterItem(position, value);
            dropItem.Build(_dropItemMediator, _dropItemSyncManager);
            return dropItem;
        }

        public Vector3 GetSpawnPosition()
        {
            return _spawnPointProvider.GetRandomFreeSpawnPoint(MinDistanceToCharacters).Position;
        }

        private void SpawnStartItem(Vector3 position)
        {
            var dropItem = _dropItemFactory.CreateDropStartItem();
            dropItem.SetPosition(position);
            // The position is set before sending because SendCreateItem reads Position and Value,
            // and other clients use that position to find the item later.
            dropItem.Build(_dropItemMediator, _dropItemSyncManager);
            _dropItemSyncManager.SendCreateItem(dropItem);
        }
    }
}
