/*
 * Creates the parts of a player's presentation. The local view GameObject comes in a network
 * variant and a plain variant, both chosen by skin name. Avatar controllers for local or remote
 * players are built from the character model. First- or third-person camera controllers are built
 * from avatar transform points. Animation, hitting, lock-target and skin controllers are built
 * from the player. Every controller method also takes the player's view GameObject.
 */
using GameCore.Game.Common.Characters.Avatars.Interfaces;
using GameCore.Game.Common.Characters.Avatars.Views;
using GameCore.Game.Characters.Bots.TargetLock.Interfaces;
using GameCore.Game.Common.Characters.Interfaces;
using UnityEngine;

namespace GameCore.Game.Common.Characters.Player.Interfaces.Factories
{
	public interface IPlayerViewsFactory
	{
		GameObject CreateLocalViewNetwork(string skinName);
		
		GameObject CreateLocalViewGameObject(string skinName);

		IAvatarController CreateLocalAvatarController(ICharacterModel model, GameObject playerView);

		IAvatarController CreateRemoteAvatarController(ICharacterModel model, GameObject playerView);

		IAvatarCameraController CreateAvatarFirstPersonCameraController(AvatarTransformPoints avatarTransformPoints, GameObject playerView);

		IAvatarCameraController CreateAvatarThirdPersonCameraController(AvatarTransformPoints avatarTransformPoints, GameObject playerView);
		
		IAvatarAnimationController CreateAnimationController(IPlayer player, GameObject playerView);
		
		IAvatarHittingController CreateHittingController(IPlayer player, GameObject playerView);

		ILockTargetController CreateLockTargetController(IPlayer player, GameObject playerView);

		IAvatarSkinController CreateAvatarSkinController(IPlayer player, GameObject playerView);
	}
}
