/*
 * Stores a bot's AI state: a target character, an optional target position, a lock target with its
 * dispersion, a raycast cooldown and a force-position flag. It declares events for target changes,
 * raycasts, stops and airdrops, and methods that raise the last three.
 */
using System;
using GameCore.Game.Characters.Bots.TargetLock.Interfaces;
using GameCore.Game.Common.Characters.Interfaces;
using UnityEngine;

namespace GameCore.Game.Common.Characters.Containers.Interfaces
{
	public interface IBotAIContainer : IDisposable
	{
		ICharacter TargetCharacter { get; }
		/// <summary>
		/// The type is nullable, so null represents the case where no target position is held.
		/// </summary>
		Vector3? TargetPosition { get; }
		ILockTarget LockTarget { get; }
		float RaycastCooldown { get; }
		bool CanForceSetPostion { get; }
		float LockTargetDispersion { get; }

		void SetTargetCharacter(ICharacter character);
		void SetTargetPosition(Vector3? position);
		void SetLockTarget(ILockTarget lockTarget);
		void SetLockTargetDispersion(float dispersion);
		void SetRaycastCooldown(float raycastCooldown);
		void SetCanForceSetPostion(bool canSetForcePosition);

		event Action<ICharacter> OnChangeTargetCharacter;
		/// <summary>
		/// Carries a plain Vector3, although TargetPosition and its setter are nullable.
		/// </summary>
		event Action<Vector3> OnChangeTargetPosition;
		event Action OnRaycast;
		event Action<float> OnStop;
		event Action<Vector3> OnAirdrop;

		void RaiseOnRaycastEvent();
		void RaiseOnStopEvent(float stopTime);
		void RaiseOnAirdropEvent(Vector3 position);
		/// <summary>
		/// Takes no arguments, unlike the three Raise methods above it.
		/// </summary>
		void RaiseEvents();
	}
}
