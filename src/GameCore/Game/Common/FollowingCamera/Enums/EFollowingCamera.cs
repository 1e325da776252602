/*
 * Logic units of the following camera: position, rotation and field of view.
 */
namespace GameCore.Game.Common.FollowingCamera.Enums
{
	public enum EFollowingCamera
	{
		SetPosition,
		SetRotation,
		SetFieldOfView
	}
}
