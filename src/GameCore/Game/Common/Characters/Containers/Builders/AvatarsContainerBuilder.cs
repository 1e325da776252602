/*
 * Fills a player's AvatarsContainer with controllers made by the player views factory for the
 * player's view object. The local and remote variants build the same set of controllers. They
 * differ in the movement controller chosen, in whether the hitting controller takes damage, and in
 * the local variant also setting the main camera's far clip plane from config.
 */
namespace GameCore.Game.Common.Characters.Containers.Builders
{
    using Player.Interfaces;
    using Player.Interfaces.Factories;
    using Builders.Interfaces;
    using Engine.Extensions.ConfigsProvider.Interfaces;
    using General.Enums;
    using UnityEngine;

    public class AvatarsContainerBuilder : IAvatarsContainerBuilder
    {
        private readonly IPlayerViewsFactory _playerViewsFactory;
        private readonly IConfigsProvider<EConfigProperty> _configsProvider;

        public AvatarsContainerBuilder(IPlayerViewsFactory playerViewsFactory, IConfigsProvider<EConfigProperty> configsProvider)
        {
            _playerViewsFactory = playerViewsFactory;
            _configsProvider = configsProvider;
        }

        public void BuildLocalAvatarsContainer(IPlayer owner, GameObject ownerView)
        {
            // The hitting controller must be set before the SetActiveTakeDamage call below reads
            // it back from the container.
            owner.AvatarsContainer.SetHittingController(_playerViewsFactory.CreateHittingController(owner, ownerView));
            owner.AvatarsContainer.SetAvatarController(_playerViewsFactory.CreateLocalAvatarController(owner.Model, ownerView));
            owner.AvatarsContainer.SetAvatarAnimationController(_playerViewsFactory.CreateAnimationController(owner, ownerView));
            owner.AvatarsContainer.SetAvatarSkinController(_playerViewsFactory.CreateAvatarSkinController(owner, ownerView));
            owner.AvatarsContainer.AvatarHittingController.SetActiveTakeDamage(true);
            // Requires a camera tagged MainCamera in the scene, since Camera.main would otherwise
            // be null.
            Camera.main.farClipPlane = _configsProvider.GetFloatValue(EConfigProperty.CameraGameFar);
        }
        
        public void BuildRemoteAvatarsContainer(IPlayer owner, GameObject ownerView)
        {
            owner.AvatarsContainer.SetHittingController(_playerViewsFactory.CreateHittingController(owner, ownerView));
            owner.AvatarsContainer.SetAvatarController(_playerViewsFactory.CreateRemoteAvatarController(owner.Model, ownerView));
            owner.AvatarsContainer.SetAvatarAnimationController(_playerViewsFactory.CreateAnimationController(owner, ownerView));
            owner.AvatarsContainer.SetAvatarSkinController(_playerViewsFactory.CreateAvatarSkinController(owner, ownerView));
            // Remote avatars are built with damage taking turned off, unlike local ones.
            owner.AvatarsContainer.AvatarHittingController.SetActiveTakeDamage(false);
        }
    }
}
