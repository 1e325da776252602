/*
 * Holds a bot's AI state: the target character and target position, a locked target with its
 * dispersion, a raycast cooldown and a flag for forced positioning. It also acts as an event hub
 * between the parts of the AI. The target setters raise change events only on a real change.
 * RaiseEvents re-sends both target values unconditionally, and the Raise methods pass stop,
 * raycast and airdrop signals straight to their subscribers.
 */
namespace GameCore.Game.Common.Characters.Containers
{
    using GameCore.Game.Characters.Bots.TargetLock.Interfaces;
    using GameCore.Game.Common.Characters.Interfaces;
    using Interfaces;
    using UnityEngine;
    using System;

    public class BotAiContainer : IBotAIContainer, IDisposable
    {
        public event Action<ICharacter> OnChangeTargetCharacter;        
        public event Action<Vector3> OnChangeTargetPosition;
        public event Action OnRaycast;
        public event Action<float> OnStop;
        
        public ICharacter TargetCharacter { get; private set; }
        public ILockTarget LockTarget { get; private set; }
        /// <summary>
        /// Starts true, so forced position setting is allowed until it is turned off.
        /// </summary>
        public bool CanForceSetPostion { get; private set; } = true;
        public Vector3? TargetPosition { get; private set; }
        public float RaycastCooldown { get; private set; }
        public float LockTargetDispersion { get; private set; }
        
        public event Action<Vector3> OnAirdrop;

        public BotAiContainer()
        {
            // Each bot gets a random cooldown between 0.9 and 1.3, which staggers raycasts across
            // bots; SetRaycastCooldown can replace it.
            RaycastCooldown = UnityEngine.Random.Range(0.9f, 1.3f);
        }
        
        public void SetTargetCharacter(ICharacter character)
        {
            // Compares by reference, so setting the same character again raises nothing.
            if (TargetCharacter != character)
            {
                TargetCharacter = character;
                OnChangeTargetCharacter?.Invoke(character);
            }
        }

        public void SetTargetPosition(Vector3? position)
        {
            // Null counts as a distinct value, and Unity's Vector3 equality is approximate, so a
            // very small shift may not count as a change.
            if (TargetPosition != position)
            {
                TargetPosition = position;
                // Subscribers get Vector3.zero when the target position is cleared to null.
                OnChangeTargetPosition?.Invoke(position ?? Vector3.zero);
            }
        }
        
        public void SetLockTarget(ILockTarget lockTarget)
        {
            LockTarget = lockTarget;
        }
        
        public void SetLockTargetDispersion(float dispersion)
        {
            LockTargetDispersion = dispersion;
        }
        
        public void SetRaycastCooldown(float raycastCooldown)
        {
            RaycastCooldown = raycastCooldown;
        }
        
        public void SetCanForceSetPostion(bool canSetForcePosition)
        {
            CanForceSetPostion = canSetForcePosition;
        }

        public void RaiseOnStopEvent(float stopTime)
        {
            OnStop?.Invoke(stopTime);
        }
        
        public void RaiseOnRaycastEvent()
        {
            OnRaycast?.Invoke();
        }

        public void RaiseOnAirdropEvent(Vector3 position)
        {
            OnAirdrop?.Invoke(position);
        }
        
        public void RaiseEvents()
        {
            // Unlike the setters, these fire without a change check, so subscribers get the
            // current target even if nothing changed.
            OnChangeTargetCharacter?.Invoke(TargetCharacter);
            OnChangeTargetPosition?.Invoke(TargetPosition ?? Vector3.zero);
        }

        public void Dispose()
        {
            OnChangeTargetCharacter = null;
            OnChangeTargetPosition = null;
            OnRaycast = null;
            OnStop = null;
        }
    }
}
