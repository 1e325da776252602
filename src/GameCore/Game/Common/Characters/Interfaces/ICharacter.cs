/*
 * Defines the common surface of every character, player or bot. It covers identity (id, local and
 * bot flags, nickname), a model holding health and motion state, weapon and statistics containers,
 * an inventory, hitting and animation controllers, and avatar transform points. The lifecycle
 * calls Die, Spawn and Destroy sit alongside the OnDie, OnSpawn and OnDispose events.
 * Invulnerability can be started and broken explicitly, and both the camera controller type and
 * the transform points are assigned after creation through setters.
 */
using System;
using GameCore.Game.Common.CameraControllerSwitcher.Enums;
using GameCore.Game.Common.Characters.Avatars.Interfaces;
using GameCore.Game.Common.Characters.Avatars.Views;
using GameCore.Game.Common.Characters.Containers.Interfaces;
using General.Interfaces;
using GameCore.Game.Common.Inventory.Structure.Interfaces;
using UnityEngine;
using General_EGameMode = General.Enums.EGameMode;

namespace GameCore.Game.Common.Characters.Interfaces
{
	public interface ICharacter: IHavePosition, IDisposable
	{
		event Action OnDie;
		
		event Action OnSpawn;

		event Action OnDispose;
		
		int Id { get; }
		
		bool IsLocal { get; }
		
		bool IsBot { get; }
		bool IsInvulnerability { get; }

		string Nickname { get; }
		
		ECameraControllerType CameraControllerType { get; }
		
		ICharacterModel Model { get; }
		
		IWeaponsContainer WeaponsContainer { get; }
		
		IStatisticContainer StatisticContainer { get; }
		
		IInventory Inventory { get; }

		IAvatarHittingController AvatarHittingController { get; }
		
		IAvatarAnimationController AvatarAnimationController { get; }
		
        AvatarTransformPoints AvatarTransformPoints { get; }
        
		void Die();
		
		void Spawn();

		void Destroy();

		void StartInvulnerability();

		void BreakInvulnerability();

		void SetAvatarTransformPoints(AvatarTransformPoints avatarTransformPoints);
		
		void SetCameraControllerType(ECameraControllerType cameraControllerType);
	}
}
