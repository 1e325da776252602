/*
 * Holds a bot's AI state: the current move and aim states, the target position and target
 * character that go with them, whether a shot is possible, and the aim dispersion. Set methods
 * only store values and Raise methods only fire events. A state change is therefore announced by a
 * Raise call and recorded by a matching Set call, which the aim states make in that order. Shot
 * availability is the only stored value whose setter fires an event itself.
 */
using GameCore.Game.Common.Characters.Bots.AI.Enums;
using GameCore.Game.Common.Characters.Bots.AI.Interfaces;
using GameCore.Game.Common.Characters.Interfaces;
using System;
using UnityEngine;

namespace GameCore.Game.Common.Characters.Bots.AI.Model
{
    public class BotAiModel : IBotAiModel, IDisposable
    {
        /// <summary>
        /// Move and aim states start from the given values, while the targets, shot flag and
        /// dispersion start as null, false and zero.
        /// </summary>
        public BotAiModel(EBotAiState startMoveState, EBotAiState startAimState)
        {
            CurrentAiMoveState = startMoveState;
            CurrentAiAimState = startAimState;
        }

        public ICharacter TargetCharacter { get; private set; } = null;
        public Vector3? TargetPosition { get; private set; } = null;
        public EBotAiState CurrentAiMoveState { get; private set; } = EBotAiState.None;
        public EBotAiState CurrentAiAimState { get; private set; } = EBotAiState.None;
        public bool ShotAvaialble { get; private set; } = false;
        public float TargetDipersion { get; private set; } = 0.0f;

        public event Action<EBotAiState, Vector3?> OnChangeMoveAiState;
        public event Action<EBotAiState, ICharacter> OnChangeAimAiState;
        public event Action<Vector3, Vector3> OnAirdrop;
        public event Action<bool> OnChangeShotAvaialble;

        /// <summary>
        /// Replaces the move state and the target position together, and a null position clears the
        /// target. No event is fired.
        /// </summary>
        public void SetCurrentAiMoveState(EBotAiState botAiState, Vector3? position)
        {
            CurrentAiMoveState = botAiState;
            TargetPosition = position;
        }

        public void SetCurrentAiAimState(EBotAiState botAiState, ICharacter character)
        {
            CurrentAiAimState = botAiState;
            TargetCharacter = character;
        }

        /// <summary>
        /// Fires the move-state event without touching stored state, so listeners that read
        /// CurrentAiMoveState during the call still see the previous value.
        /// </summary>
        public void RaiseCurrentAiMoveState(EBotAiState botAiState, Vector3? position = null)
        {
            OnChangeMoveAiState?.Invoke(botAiState, position);
        }

        public void RaiseCurrentAiAimState(EBotAiState botAiState, ICharacter character)
        {
            OnChangeAimAiState?.Invoke(botAiState, character);
        }

        /// <summary>
        /// Fires OnChangeShotAvaialble only on an actual change, so calling it every frame with the
        /// same value raises nothing.
        /// </summary>
        public void SetShotAvaialble(bool available)
        {
            if (ShotAvaialble != available)
            {
                ShotAvaialble = available;
                OnChangeShotAvaialble?.Invoke(available);
            }
        }

        /// <summary>
        /// Stores the dispersion without raising any event, unlike shot availability.
        /// </summary>
        public void SetLockTargetDispersion(float dipersion)
        {
            if (TargetDipersion != dipersion)
            {
                TargetDipersion = dipersion;
            }
        }

        public void RaiseOnAirdrop(Vector3 positionStart, Vector3 positionFinish)
        {
            OnAirdrop?.Invoke(positionStart, positionFinish);
        }

        /// <summary>
        /// Drops the move and aim state subscribers so this model stops calling into them.
        /// </summary>
        public void Dispose()
        {
            OnChangeMoveAiState = null;
            OnChangeAimAiState = null;
        }
    }
}
