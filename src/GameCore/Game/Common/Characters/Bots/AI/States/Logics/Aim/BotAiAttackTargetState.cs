/*
 * Runs on each update while a bot attacks its aim target and decides when to give the target up. A
 * target that is missing, dead or farther than AttackDistance is dropped at once. Otherwise, while
 * the bot is able to shoot, a linecast between two head-height points updates the model's shot
 * availability. A timer drops the target after ResetTimerDuration seconds of continuously blocked
 * sight. Dropping announces FindsTarget through the model and then stores it with a null target.
 */
using GameCore.Game.Common.Characters.Bots.AI.Enums;
using GameCore.Game.Common.Characters.Bots.AI.Interfaces;
using GameCore.Game.Common.Characters.Bots.Interfaces;
using Engine.Extensions.Unity.Interfaces;
using Engine.Extensions.Unity.UnityApi.Interfaces;
using UnityEngine;

namespace GameCore.Game.Common.Characters.Bots.AI.States.Logics.Aim
{
    public class BotAiAttackTargetState :  IBotAiState, IUpdatable
    {
        /// <summary>
        /// Raises both ends of the linecast by 1.6 units so the line runs at about head height
        /// rather than along the ground.
        /// </summary>
        private readonly Vector3 UpOffset = Vector3.up * 1.6f;
        private const string PlayerLayerName = "Player";
        private const string InvisibleObstacleLayerName = "Invisible Obstacle";
        private const string IgnoreRaycastLayerName = "Ignore Raycast";
        private const float AttackDistance = 60.0f;
        private const float MinAngleToAttack = 10.0f;
        private const float ResetTimerDuration = 1.0f;

        private readonly IBot _bot;
        private readonly IUnityAPI _unityAPI;
        private readonly int _layerToIgnore;

        /// <summary>
        /// Seconds left before a blocked target is dropped. It is null while sight is clear or
        /// before a countdown has started.
        /// </summary>
        private float? _resetTargetTimer;

        public BotAiAttackTargetState(IBot bot, IUnityAPI unityAPI)
        {
            _bot = bot;
            _unityAPI = unityAPI;
            // The mask is inverted, so the linecast tests every layer except Player, Invisible
            // Obstacle and Ignore Raycast, and objects on those three layers never count as
            // blocking.
            _layerToIgnore = ~(1 << LayerMask.NameToLayer(PlayerLayerName) | 1 << LayerMask.NameToLayer(InvisibleObstacleLayerName) | 1 << LayerMask.NameToLayer(IgnoreRaycastLayerName));
        }

        public void CustomUpdate(float deltaTime)
        {
            var target = _bot.AiModel.TargetCharacter;
            if (target == null || !target.Model.IsLive || Vector3.Distance(_bot.Position, target.Position) > AttackDistance)
            {
                _resetTargetTimer = null;
                // Raise comes before Set, so listeners of the event still find the old target in
                // the model.
                _bot.AiModel.RaiseCurrentAiAimState(EBotAiState.FindsTarget, null);
                _bot.AiModel.SetCurrentAiAimState(EBotAiState.FindsTarget, null);
                return;
            }

            // When the bot cannot shoot, neither shot availability nor the timer changes during
            // this update.
            if (CheckCanShot())
            {
                var linecast = _unityAPI.PhysicsLinecast(_bot.Position + UpOffset, target.Position + UpOffset, _layerToIgnore);
                _bot.AiModel.SetShotAvaialble(!linecast);

                // The linecast is true when something lies between the two points. Example with
                // deltaTime 0.25: the first blocked update sets the timer to 1.0, and the fourth
                // blocked update after it brings the timer to 0 and drops the target.
                if (linecast)
                {
                    if (_resetTargetTimer.HasValue)
                    {
                        _resetTargetTimer -= deltaTime;
                        if (_resetTargetTimer.Value <= 0.0f)
                        {
                            _resetTargetTimer = null;
                            _bot.AiModel.RaiseCurrentAiAimState(EBotAiState.FindsTarget, null);
                            _bot.AiModel.SetCurrentAiAimState(EBotAiState.FindsTarget, null);
                        }
                    }
                    else
                    {
                        _resetTargetTimer = ResetTimerDuration;
                    }
                }
                else
                { 
                    // A single clear update cancels the countdown, so the blocked time must be
                    // continuous.
                    _resetTargetTimer = null;
                }
            }
        }

        /// <summary>
        /// True only when the bot is not invulnerable, has a weapons container, and its current
        /// weapon reports that it can shoot.
        /// </summary>
        private bool CheckCanShot()
        {
            return !_bot.IsInvulnerability && _bot.WeaponsContainer != null && _bot.WeaponsContainer.CurrentWeapon.GetShootAvailable();
        }
    }
}
