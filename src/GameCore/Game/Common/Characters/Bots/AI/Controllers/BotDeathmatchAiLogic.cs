/*
 * Runs a deathmatch bot's AI as two SimpleFsm machines keyed by EBotAiState: one for movement
 * (Moving, Stopping), one for aiming (FindsTarget, AttacksTarget), each with a no-op Nothing
 * state. Spawn and death reset both machines and announce the new states through the AI model,
 * whose state-change events then advance them. Only a local bot's machines react or tick, and
 * CustomUpdate runs both each frame while the bot is alive.
 */
using Engine.Extensions.SimpleFsm.Controllers;
using Engine.Extensions.SimpleFsm.Interfaces;
using Engine.Extensions.Unity.UnityApi.Interfaces;
using GameCore.Game.Common.Characters.Bots.AI.Enums;
using GameCore.Game.Common.Characters.Bots.AI.Interfaces;
using GameCore.Game.Common.Characters.Bots.AI.States.Logics.Aim;
using GameCore.Game.Common.Characters.Bots.AI.States.Logics.Move;
using GameCore.Game.Common.Characters.Bots.Interfaces;
using GameCore.Game.Common.Characters.CharacterStorage.Interfaces;
using GameCore.Game.Common.SpawnPoints.Interfaces;
using General.Interfaces;
using UnityEngine;

namespace GameCore.Game.Common.Characters.Bots.AI.Controllers
{
    public class BotDeathmatchAiLogic : IBotAiLogic
    {
        private readonly IBot _bot;
        private readonly IBotAiModel _aiModel;
        private readonly ISimpleFsm<EBotAiState> _moveFsm;
        private readonly ISimpleFsm<EBotAiState> _aimFsm;
        private readonly IBotFindMoveTargetBehavior _findMoveTargetBehavior;

        public BotDeathmatchAiLogic(
            IBot bot,
            ICharactersStorage charactersStorage,
            ISpawnPointProvider spawnPointProvider,
            IUnityAPI unityAPI
        )
        {
            _bot = bot;
            _aiModel = _bot.AiModel;

            // Shared no-op for the Nothing state of both machines, so a halted machine still has a
            // state to tick.
            var nothingLogic = new System.Action<float>((deltaTime) => { });
            var botAiFindTargetState = new BotAiFindTargetState(bot, charactersStorage, unityAPI);
            // One instance serves the move and stop states and OnBotSpawn, with spawn points
            // captured when it is built.
            _findMoveTargetBehavior = new BotFindMoveTargetBehavior(spawnPointProvider);
            var botAiAttackTargetState = new BotAiAttackTargetState(bot, unityAPI);

            var botAiMoveState = new BotAiMoveState(bot, _findMoveTargetBehavior);
            var botAiStopState = new BotAiStopState(bot, _findMoveTargetBehavior);

            // Moving and FindsTarget are the starting states before any spawn.
            _moveFsm = new SimpleFsm<EBotAiState>(EBotAiState.Moving);
            _moveFsm.AddState(EBotAiState.Nothing, nothingLogic);
            _moveFsm.AddState(EBotAiState.Moving, botAiMoveState.CustomUpdate);
            _moveFsm.AddState(EBotAiState.Stopping, botAiStopState.CustomUpdate);

            _aimFsm = new SimpleFsm<EBotAiState>(EBotAiState.FindsTarget);
            _aimFsm.AddState(EBotAiState.Nothing, nothingLogic);
            _aimFsm.AddState(EBotAiState.FindsTarget, botAiFindTargetState.CustomUpdate);
            _aimFsm.AddState(EBotAiState.AttacksTarget, botAiAttackTargetState.CustomUpdate);

            ConfigureBindEvents();
        }

        private void ConfigureBindEvents()
        {
            _bot.OnSpawn += OnBotSpawn;
            _bot.OnDie += OnBotDie;
            _aiModel.OnChangeMoveAiState += OnChangeMoveAiState;
            _aiModel.OnChangeAimAiState += OnChangeAimAiState;
        }

        private void OnBotSpawn()
        {
            // The IsLocal checks keep a bot whose AI is not local from changing or ticking state
            // here.
            if (_bot.IsLocal)
            {
                _moveFsm.Advance(EBotAiState.Moving);
                _aimFsm.Advance(EBotAiState.FindsTarget);

                // The first move target is a random spawn point more than 5 units away, or null
                // when none is drawn.
                _bot.AiModel.RaiseCurrentAiMoveState(EBotAiState.Moving,
                    _findMoveTargetBehavior.FindMoveTargetPosition(_bot, 5f));
                _bot.AiModel.RaiseCurrentAiAimState(EBotAiState.FindsTarget, _bot.AiModel.TargetCharacter);
                
                // The target passed on is whatever the model already holds at spawn.
                _aiModel.SetCurrentAiAimState(EBotAiState.FindsTarget, _bot.AiModel.TargetCharacter);
            }
        }

        /// <summary>
        /// Death sends both machines to Nothing and clears the aim target until the next spawn.
        /// </summary>
        private void OnBotDie()
        {
            if (_bot.IsLocal)
            {
                _moveFsm.Advance(EBotAiState.Nothing);
                _aimFsm.Advance(EBotAiState.Nothing);
                
                _aiModel.RaiseCurrentAiMoveState(EBotAiState.Nothing);
                _aiModel.RaiseCurrentAiAimState(EBotAiState.Nothing,  null);

                _aiModel.SetCurrentAiAimState(EBotAiState.Nothing, null);
            }
        }

        /// <summary>
        /// Only the state drives the aim machine; the target is not used here.
        /// </summary>
        private void OnChangeAimAiState(EBotAiState state, Characters.Interfaces.ICharacter targetCharacter)
        {
            if (_bot.IsLocal)
            {
                _aimFsm.Advance(state);
            }
        }

        private void OnChangeMoveAiState(EBotAiState state, Vector3? targetPosition)
        {
            if (_bot.IsLocal)
            {
                _moveFsm.Advance(state);
            }
        }

        public void CustomUpdate(float deltaTime)
        {
            // Move logic ticks before aim logic within a frame.
            if (_bot.IsLocal && _bot.Model.IsLive)
            {
                _moveFsm.CustomUpdate(deltaTime);
                _aimFsm.CustomUpdate(deltaTime);
            }
        }

        /// <summary>
        /// Red line to the target character, then magenta to the target position or, without one, a
        /// blue upward ray; these draw only in the Scene view.
        /// </summary>
        private void ShowDebugLines()
        {
            if (_aiModel.TargetCharacter != null)
            {
                Debug.DrawLine(_bot.Position, _aiModel.TargetCharacter.Position, Color.red);
            }

            if (_aiModel.TargetPosition != null)
            {
                Debug.DrawLine(_bot.Position, _aiModel.TargetPosition.Value, Color.magenta);
            }
            else
            {
                Debug.DrawRay(_bot.Position, Vector3.up, Color.blue);
            }
        }

        /// <summary>
        /// Removes every subscription made in ConfigureBindEvents.
        /// </summary>
        public void Dispose()
        {
            _bot.OnSpawn -= OnBotSpawn;
            _bot.OnDie -= OnBotDie;
            _aiModel.OnChangeMoveAiState -= OnChangeMoveAiState;
            _aiModel.OnChangeAimAiState -= OnChangeAimAiState;
        }
    }
}
