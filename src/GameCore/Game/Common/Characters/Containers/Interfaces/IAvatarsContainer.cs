/*
 * Holds the six controllers that make up a player's avatar: movement, camera, animation, hitting,
 * parachute and skin. Each controller is read through a property and set through its own method,
 * so the container can be filled in piece by piece. The hitting setter is named
 * SetHittingController, without the Avatar prefix that the other setters carry.
 */
using GameCore.Game.Common.Characters.Avatars.Interfaces;
using GameCore.Game.Survival.Landing.Parachute.Interfaces;

namespace GameCore.Game.Common.Characters.Containers.Interfaces
{
	public interface IAvatarsContainer
	{
		IAvatarController AvatarController { get; }
		IAvatarCameraController AvatarCameraController { get; }
		IAvatarAnimationController AvatarAnimationController { get; }
		IAvatarHittingController AvatarHittingController { get; }
		IParachuteController ParachuteController { get; }
		IAvatarSkinController AvatarSkinController { get; }

		void SetAvatarController(IAvatarController avatarController);
		void SetAvatarCameraController(IAvatarCameraController avatarCameraController);
		void SetAvatarAnimationController(IAvatarAnimationController avatarAnimationController);
		void SetHittingController(IAvatarHittingController avatarHittingController);
		void SetParachuteController(IParachuteController parachuteController);
		void SetAvatarSkinController(IAvatarSkinController avatarSkinController);
	}
}
