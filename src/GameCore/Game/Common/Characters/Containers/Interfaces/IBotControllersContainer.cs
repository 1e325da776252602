/*
 * Holds the controllers a bot's avatar needs: a bot-specific avatar controller plus the hitting,
 * animation and parachute controllers. Each one is read through a property and set through its own
 * method. Compared with the player's avatars container, it has no camera controller and no skin
 * controller.
 */
using GameCore.Game.Common.Characters.Avatars.Interfaces;
using GameCore.Game.Common.Characters.Bots.Avatars.Interfaces;
using GameCore.Game.Survival.Landing.Parachute.Interfaces;

namespace GameCore.Game.Common.Characters.Containers.Interfaces
{
	public interface IBotControllersContainer
	{
		IBotAvatarController AvatarController { get; }
		IAvatarHittingController AvatarHittingController { get; }
		IAvatarAnimationController AvatarAnimationController { get; }
		IParachuteController ParachuteController { get; }

		void SetBotAvatarController(IBotAvatarController botAvatarController);
		void SetAvatarHittingController(IAvatarHittingController avatarHittingController);
		void SetAvatarAnimController(IAvatarAnimationController avatarAnimationController);
		void SetParachuteController(IParachuteController parachuteController);
	}
}
