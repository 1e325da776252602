/*
 * HUD element ids, numbered implicitly from zero, with the buttons first, then the stick, the
 * selector and the displays. Inserting a member shifts the number of every later member.
 */
namespace GameCore.Game.Common.HudController.Enums
{
	public enum EHudControllerElement
	{
		ActionButton,
		AirdropButton,
		JumpButton,
		AimButton,
		FistAttackButton,
		ShotButton,
		ReloadButton,
		ShotButtonForSniper,
		SwitchCameraButton,
		InventoryButton,
		PlayersTableButton,
		PlayersTableServiceButtons,
		AidKitButton,




		MoveStick,
		WeaponSelector,
		PlayerHp,
		PlayerArmor,
		PlayerStats,
		Crosshire,
		SniperScope,
		CrosshireHit,
		Radar,
		DamageIndicator,
		RoomTime
	}
}
