/*
 * Keys for avatar transform points: weapon points for third and first person, the camera parent
 * and the parachute parent. Only the first key is numbered explicitly, at zero.
 */
namespace GameCore.Game.Common.Characters.Enums
{
	public enum ETransformPointKeys
	{
		ThirdPersonWeaponRotatePoint = 0,
		ThirdPersonWeaponPivot,
		ThirdPersonBackWeaponPoint,
		ThirdPersonSideWeaponPoint,
		FirstPersonWeaponRotatePoint,
		FirstPersonWeaponPivot,
		CameraParent,
		ParachuteParent
	}
}
