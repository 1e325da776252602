/*
 * Declares a bot's AI state: separate move and aim states, a target position and target character,
 * shot availability and target dispersion. Changes are reported through events. Both states have
 * Set and Raise method pairs, and OnAirdrop carries start and finish positions.
 */
using System;
using GameCore.Game.Common.Characters.Bots.AI.Enums;
using GameCore.Game.Common.Characters.Interfaces;
using UnityEngine;

namespace GameCore.Game.Common.Characters.Bots.AI.Interfaces
{
    public interface IBotAiModel : IDisposable
    {
        ICharacter TargetCharacter { get; }
        /// <summary>
        /// Nullable, so a move state can be recorded without a position.
        /// </summary>
        Vector3? TargetPosition { get; }
        EBotAiState CurrentAiMoveState { get; }
        EBotAiState CurrentAiAimState { get; }
        bool ShotAvaialble { get; }
        float TargetDipersion { get; }

        event Action<EBotAiState, Vector3?> OnChangeMoveAiState;
        event Action<EBotAiState, ICharacter> OnChangeAimAiState;
        event Action<Vector3, Vector3> OnAirdrop;
        event Action<bool> OnChangeShotAvaialble;

        void SetCurrentAiMoveState(EBotAiState botAiState, Vector3? position);
        void SetCurrentAiAimState(EBotAiState botAiState, ICharacter character);
        /// <summary>
        /// Position defaults to null when omitted.
        /// </summary>
        void RaiseCurrentAiMoveState(EBotAiState botAiState, Vector3? position = null);
        void RaiseCurrentAiAimState(EBotAiState botAiState, ICharacter character);
        void SetLockTargetDispersion(float dipersion);
        void SetShotAvaialble(bool available);
        void RaiseOnAirdrop(Vector3 positionStart, Vector3 positionFinish);
    }
}
