/*
 * Creates and spawns drop items in three ways: in bulk by count, one at a time, or at a given
 * position with a value. It also supplies spawn positions.
 */
using GameCore.Game.Common.DropItems.Items.Interfaces;
using UnityEngine;

namespace GameCore.Game.Common.DropItems.Interfaces
{
	public interface IDropItemSpawner
	{
		void CreateAndSpawnDropItems(int count);

		void CreateAndSpawnDropItem();

		IDropItem CreateAndSpawnDropItem(Vector3 position, string value);
		
		Vector3 GetSpawnPosition();
	}
}
