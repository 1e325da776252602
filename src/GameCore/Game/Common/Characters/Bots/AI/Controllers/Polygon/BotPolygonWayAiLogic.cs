/*
 * Moves a bot along a route: the target position comes from the AI model's move-state event, and
 * reaching within 2 units of it kills the bot by applying damage equal to its HP. While alive and
 * moving at speed 4 or more, the bot turns smoothly, by yaw only, to face its velocity. On death
 * it stops moving and publishes Nothing as its move state.
 */
using Engine.Extensions.Unity.Interfaces;
using GameCore.Game.Common.Characters.Avatars.Enums;
using GameCore.Game.Common.Characters.Bots.AI.Enums;
using GameCore.Game.Common.Characters.Bots.AI.Interfaces;
using GameCore.Game.Common.Characters.Bots.Interfaces;
using GameCore.Game.Common.Inventory.Weapons.Enums;
using General.Interfaces;
using UnityEngine;

namespace GameCore.Game.Common.Characters.Bots.AI.Controllers.Polygon
{
    public class BotPolygonWayAiLogic : IBotAiLogic
    {
        private const float LookAtSpeed = 10;
        private const float MinDistanceToRespawn = 2f;

        private readonly IBot _bot;
        private Vector3? _targetPosition;
        
        public BotPolygonWayAiLogic(IBot bot)
        {
            _bot = bot;
            
            _bot.AiModel.OnChangeMoveAiState += OnChangeMoveAiState;
            _bot.OnDie += OnDie;
        }

        private void OnChangeMoveAiState(EBotAiState state, Vector3? position)
        {
            // The position is stored as given, including null, which turns the distance check off.
            _targetPosition = position;
        }

        private void OnDie()
        {
            _bot.ControllersContainer.AvatarController.SetMoveState(false);
            _bot.AiModel.RaiseCurrentAiMoveState(EBotAiState.Nothing);
        }

        public void CustomUpdate(float deltaTime)
        {
            if (_targetPosition.HasValue)
            {
                var distance = Vector3.Distance(_bot.Position, _targetPosition.Value);
                if (distance <= MinDistanceToRespawn)
                {
                    // For example, at 1.5 units the bot takes damage equal to its full current Hp,
                    // attributed to its own id.
                    _bot.Model.TakeDamage(_bot.Model.Hp, EHitType.Normal, EDamageType.Weapon, EWeaponType.Default, 0, _bot.Id);
                }
            }
            
            if (_bot.Model.IsLive)
            {
                // Below speed 4 the bot keeps its current rotation instead of turning toward a
                // fallback direction.
                if (_bot.Model.Velocity.magnitude >= 4)
                {
                    Vector3 target = _bot.Position + _bot.Model.Velocity.normalized * 100;
                    SetRotationToPosition(target, deltaTime);
                }
            }
        }
        
        private void SetRotationToPosition(Vector3 position, float deltaTime)
        {
            Quaternion fromRotation = Quaternion.Euler(_bot.Model.Rotation);
            Quaternion toRotation = Quaternion.LookRotation(position - _bot.Position);
            Quaternion eulerAngle = Quaternion.Lerp(fromRotation, toRotation, LookAtSpeed * deltaTime);

            _bot.ControllersContainer.AvatarController.SetRotation(new Vector3(0, eulerAngle.eulerAngles.y, 0));
            _bot.WeaponsContainer.CurrentWeapon?.SetRotationToPosition(position);
            _bot.Model.SetLookPoint(position);
        }
        
        public void Dispose()
        {
            _bot.AiModel.OnChangeMoveAiState -= OnChangeMoveAiState;
            _targetPosition = null;
        }
    }
}
