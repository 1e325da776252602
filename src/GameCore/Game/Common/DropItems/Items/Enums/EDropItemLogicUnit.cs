/*
 * Logic units for a drop item: set its position, pass the item to its view, and destroy it.
 */
namespace GameCore.Game.Common.DropItems.Items.Enums
{
	public enum EDropItemLogicUnit
	{
		SetPosition,
		SetDropItemToView,
		Destroy
	}
}
