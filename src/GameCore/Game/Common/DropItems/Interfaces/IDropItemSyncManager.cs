/*
 * Sends drop item creation and taking, with a separate Initialize and disposal.
 */
using System;
using GameCore.Game.Common.DropItems.Items.Interfaces;

namespace GameCore.Game.Common.DropItems.Interfaces
{
	public interface IDropItemSyncManager : IDisposable
	{
		void Initialize();

		void SendCreateItem(IDropItem dropItem);

		void SendTakeItem(IDropItem dropItem);
	}
}
