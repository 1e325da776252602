/*
 * Turns the bot AI model's decisions into avatar actions. Aim-state changes create or clear a
 * LockTarget, and move-state changes steer the NavMesh agent. An airdrop spawns the bot with the
 * agent off until the hitting controller reports ground contact, and move changes are ignored
 * meanwhile. Each CustomUpdate of a live bot turns it toward the locked target or its travel
 * direction, then fires when every shooting condition holds.
 */
using System.Collections.Generic;
using GameCore.Game.Characters.Bots.TargetLock.Controllers;
using GameCore.Game.Common.Characters.Bots.AI.Enums;
using GameCore.Game.Common.Characters.Bots.AI.Interfaces;
using GameCore.Game.Common.Characters.Bots.Interfaces;
using General.Interfaces;
using UnityEngine;

namespace GameCore.Game.Common.Characters.Bots.AI.Controllers
{
    public class BotAiLogicExecutor : IBotAiExecutor
    {
        private const float LookAtSpeed = 10f;

        private readonly IBot _bot;
        private readonly IBotAiModel _aiModel;

        private LockTarget _lockTarget;

        /// <summary>
        /// Last non-zero horizontal velocity; the initial (1, 0, 1) makes an unmoved bot face
        /// diagonally between forward and right.
        /// </summary>
        private Vector3 _velocity = new Vector3(1, 0, 1);
        private bool _airdropInProcess;

        private IDictionary<string, object> _debugData;

        public BotAiLogicExecutor(IBot bot)
        {
            _bot = bot;
            _aiModel = bot.AiModel;
            _aiModel.OnChangeAimAiState += OnChangeAimAiState;
            _aiModel.OnChangeMoveAiState += OnChangeMoveAiState;
            _aiModel.OnAirdrop += OnAirdrop;
            _debugData = new Dictionary<string, object>();
        }

        /// <summary>
        /// A null target clears the lock, so UpdateRotation falls back to the travel direction.
        /// </summary>
        private void OnChangeAimAiState(EBotAiState state, Characters.Interfaces.ICharacter targetCharacter)
        {
            _lockTarget = targetCharacter != null
                ? new LockTarget(_bot, targetCharacter, _aiModel.TargetDipersion)
                : null;
        }

        private void OnChangeMoveAiState(EBotAiState state, Vector3? targetPosition)
        {
            // Requests arriving during an airdrop are dropped, not queued; the agent stays off
            // until landing.
            if (_airdropInProcess)
            {
                return;
            }

            if (targetPosition != null)
            {
                _bot.ControllersContainer.AvatarController.SetNavMeshAgentState(true);
                _bot.ControllersContainer.AvatarController.SetTargetPosition(targetPosition.Value);
                _bot.ControllersContainer.AvatarController.SetMoveState(true);
            }
            else if (_bot.ControllersContainer.AvatarController.NavMeshAgentState)
            {
                // With no target, stopping is requested only while the agent is enabled.
                _bot.ControllersContainer.AvatarController.SetMoveState(false);
            }
        }

        private void OnAirdrop(Vector3 positionStart, Vector3 positionFinish)
        {
            _airdropInProcess = true;
            _bot.ControllersContainer.ParachuteController.InitializeAirdrop(1);
            _bot.ControllersContainer.AvatarController.SetPosition(positionStart);
            _bot.Spawn();
            _bot.ControllersContainer.AvatarController.SetNavMeshAgentState(false);
            // Removed again in OnTouchGround, whose flag check ignores touches outside an airdrop.
            _bot.AvatarHittingController.OnTouchGround += OnTouchGround;
        }

        private void OnTouchGround()
        {
            if (_airdropInProcess)
            {
                _airdropInProcess = false;
                _bot.AvatarHittingController.OnTouchGround -= OnTouchGround;
                _bot.ControllersContainer.AvatarController.SetNavMeshAgentState(true);
            }
        }

        public void CustomUpdate(float deltaTime)
        {
            if (_bot.Model.IsLive)
            {
                UpdateRotation(deltaTime);
                UpdateShooting(deltaTime);
            }
        }

        private void UpdateRotation(float deltaTime)
        {
            if (_lockTarget != null)
            {
                _lockTarget.CustomUpdate(deltaTime);
                SetRotationToPosition(_lockTarget.Position, deltaTime);
            }
            else
            {
                Vector3 velocity = _bot.Model.Velocity;
                velocity.y = 0;
                // A stopped bot keeps facing its last travel direction.
                if (velocity != Vector3.zero)
                {
                    _velocity = velocity;
                }

                // A point 100 units ahead, so LookRotation never receives a zero vector here.
                Vector3 rotationTarget = _bot.Position + _velocity.normalized * 100;
                SetRotationToPosition(rotationTarget, deltaTime);
            }
        }

        private void UpdateShooting(float deltaTime)
        {
            // HasWeapon is checked before CurrentWeapon is used, so the readiness check never runs
            // without a weapon.
            if (_aiModel.TargetCharacter != null &&
                _aiModel.ShotAvaialble &&
                !_bot.IsInvulnerability &&
                _bot.WeaponsContainer.HasWeapon &&
                _bot.WeaponsContainer.CurrentWeapon.GetShootAvailable())
            {
                _bot.WeaponsContainer.CurrentWeapon.ShotToWeaponDirection();
            }
        }

        private void SetRotationToPosition(Vector3 position, float deltaTime)
        {
            // Only the yaw of the eased rotation reaches the avatar, while the weapon and look
            // point get the full position. Quaternion.Lerp clamps its factor, so with deltaTime
            // above 0.1 the bot turns fully in one frame.
            Quaternion rotationLookAt = Quaternion.LookRotation((position - _bot.Position));
            Quaternion rotationCurrent = Quaternion.Euler(_bot.Model.Rotation);
            Quaternion lookAt = Quaternion.Lerp(rotationCurrent, rotationLookAt, LookAtSpeed * deltaTime);
            _bot.ControllersContainer.AvatarController.SetRotation(new Vector3(0, lookAt.eulerAngles.y, 0));
            _bot.WeaponsContainer.CurrentWeapon?.SetRotationToPosition(position);
            _bot.Model.SetLookPoint(position);
        }

        public void Dispose()
        {
            _aiModel.OnAirdrop -= OnAirdrop;
        }
    }
}
