/*
 * Holds the four controllers a bot uses, its avatar, hitting, animation and parachute controllers,
 * each filled in by its own setter. The properties change only through these setters, stay null
 * until set, and a later call replaces the earlier controller; BotBuilder sets all four while
 * building a bot and reads some back straight away, so they must not be read before that build.
 */
using GameCore.Game.Common.Characters.Avatars.Interfaces;
using GameCore.Game.Common.Characters.Bots.Avatars.Interfaces;
using GameCore.Game.Common.Characters.Containers.Interfaces;
using GameCore.Game.Survival.Landing.Parachute.Interfaces;

namespace GameCore.Game.Common.Characters.Bots.Implementations
{
    public class BotControllersContainer : IBotControllersContainer
    {
        public IBotAvatarController AvatarController { get; private set; }
        public IAvatarHittingController AvatarHittingController { get; private set; }
        public IAvatarAnimationController AvatarAnimationController { get; private set; }

        public IParachuteController ParachuteController { get; private set; }

        public void SetBotAvatarController(IBotAvatarController botAvatarController)
        {
            AvatarController = botAvatarController;
        }

        public void SetAvatarHittingController(IAvatarHittingController avatarHittingController)
        {
            AvatarHittingController = avatarHittingController;
        }

        public void SetAvatarAnimController(IAvatarAnimationController avatarAnimationController)
        {
            AvatarAnimationController = avatarAnimationController;
        }

        public void SetParachuteController(IParachuteController parachuteController)
        {
            ParachuteController = parachuteController;
        }
    }
}
