/*
 * Creates start drop items, either without arguments or at a position with a value, and creates
 * character drop items at a position with a value.
 */
using GameCore.Game.Common.DropItems.Items.Interfaces;
using UnityEngine;

namespace GameCore.Game.Common.DropItems.Interfaces
{
	public interface IDropItemFactory
	{
		IDropItem CreateDropStartItem();
		IDropItem CreateDropStartItem(Vector3 position, string value);
		IDropItem CreateDropCharacterItem(Vector3 position, string value);
	}
}
