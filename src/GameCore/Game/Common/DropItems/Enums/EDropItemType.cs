/*
 * Drop item kinds: a start weapon backpack and a player weapon backpack.
 */
namespace GameCore.Game.Common.DropItems.Enums
{
	public enum EDropItemType
	{
		WeaponBackpackStart,
		WeaponBackpackPlayer
	}
}
