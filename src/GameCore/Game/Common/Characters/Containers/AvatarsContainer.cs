 /*
  * Holds one avatar's view-side controllers: movement, camera, animation, hitting, parachute and
  * skin. Each is a public property with a private setter and a matching Set method, and is null
  * until that method is called. AvatarsContainerBuilder fills four of the six, leaving out the
  * camera and parachute controllers.
  */
 namespace GameCore.Game.Common.Characters.Containers
{
    using Avatars.Interfaces;
    using GameCore.Game.Survival.Landing.Parachute.Interfaces;
    using Interfaces;

    public class AvatarsContainer : IAvatarsContainer
    {
        public IAvatarController AvatarController { get; private set; }
        public IAvatarCameraController AvatarCameraController { get; private set; }
        public IAvatarAnimationController AvatarAnimationController { get; private set; }
        public IAvatarHittingController AvatarHittingController { get; private set; }
        public IParachuteController ParachuteController { get; private set; }
        public IAvatarSkinController AvatarSkinController { get; private set; }

        public void SetAvatarController(IAvatarController avatarController)
        {
            AvatarController = avatarController;
        }
        
        public void SetAvatarCameraController(IAvatarCameraController avatarCameraController)
        {
            AvatarCameraController = avatarCameraController;
        }

        public void SetAvatarAnimationController(IAvatarAnimationController avatarAnimationController)
        {
            AvatarAnimationController = avatarAnimationController;
        }

        /// <summary>
        /// The method name drops the Avatar prefix that the property it sets carries.
        /// </summary>
        public void SetHittingController(IAvatarHittingController avatarHittingController)
        {
            AvatarHittingController = avatarHittingController;
        }

        public void SetParachuteController(IParachuteController parachuteController)
        {
            this.ParachuteController = parachuteController;
        }

        public void SetAvatarSkinController(IAvatarSkinController avatarSkinController)
        {
            this.AvatarSkinController = avatarSkinController;
        }
    }
}
