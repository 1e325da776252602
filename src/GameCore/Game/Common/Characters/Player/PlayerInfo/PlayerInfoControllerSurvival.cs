/*
 * Feeds the survival player HUD through binder events keyed by EPlayerInfoLogicUnit.
 * BinderInitialize must come before Initialization, which shows the alive counter, hides the rank
 * panel and sends the nickname, kills and starting armor. CustomUpdate then, each frame, eases HP
 * and armor toward the model and resends kills and alive count when they change. Dispose only
 * removes the language subscription.
 */
using GameCore.Game.Common.Characters.Containers.Interfaces;
using GameCore.Game.Common.Characters.Interfaces;
using GameCore.Game.Common.Characters.Player.PlayerInfo.Enums;
using GameCore.Game.Common.Characters.Player.PlayerInfo.Interfaces;
using GameCore.Game.Survival.AliveCounterBehavior.Interfaces;
using Engine.Extensions.Unity.Interfaces;
using Engine.LBV.Interfaces;
using Engine.PluginWrappers.Localization.Interfaces;
using UnityEngine;

namespace GameCore.Game.Common.Characters.Player.PlayerInfo
{
    public class PlayerInfoControllerSurvival : IPlayerInfoController
    {
        private const float LerpSmoothing = 10f;
        private readonly IAliveCounterBehavior _aliveCounterBehavior;
        private readonly ITranslator _translator;

        private ICharacterModel _model;
        private IStatisticContainer _statisticContainer;
        private IBinder<EPlayerInfoLogicUnit> _binder;

        private float _currentHp;
        private float _currentArmor;
        private int _currentKills;
        /// <summary>
        /// Starts at 0, so the first CustomUpdate sends the counter's value unless the counter is
        /// also 0.
        /// </summary>
        private int _currentAlive;

        public PlayerInfoControllerSurvival(IAliveCounterBehavior aliveCounterBehavior, ITranslator translator)
        {
            _aliveCounterBehavior = aliveCounterBehavior;
            _translator = translator;
        }

        public void BinderInitialize(IBinder<EPlayerInfoLogicUnit> binder)
        {
            _binder = binder;
        }

        /// <summary>
        /// Unlike deathmatch, no character events are used; the alive count is polled from the
        /// alive-counter behavior.
        /// </summary>
        public void Initialization(ICharacterModel model, IStatisticContainer statisticContainer)
        {
            _binder.InvokeEvent(EPlayerInfoLogicUnit.SetTranslator, _translator);
            _translator.OnLanguageChange += OnLanguageChange;

            _model = model;
            _statisticContainer = statisticContainer;

            _currentHp = _model.Hp;
            _currentArmor = _model.Armor;

            _binder.InvokeEvent(EPlayerInfoLogicUnit.SetNickname, _model.Nickname);
            _binder.InvokeEvent(EPlayerInfoLogicUnit.SetAliveTextState, true);
            _binder.InvokeEvent(EPlayerInfoLogicUnit.SetRankTextState, false);

            SetKilledCharacters(_statisticContainer.Kills);
            // Starting alive value of 1 shown until the first poll replaces it.
            SetAliveCharacters(1);

            UpdateArmor();
        }

        private void SetAliveCharacters(int aliveCount)
        {
            _binder.InvokeEvent(EPlayerInfoLogicUnit.SetAlive, aliveCount);
        }

        private void SetKilledCharacters(int currentKills)
        {
            _binder.InvokeEvent(EPlayerInfoLogicUnit.SetKilled, currentKills);
        }

        private void OnLanguageChange()
        {
            _binder.InvokeEvent(EPlayerInfoLogicUnit.Retranslate, null);
        }

        /// <summary>
        /// Same easing and change checks as the deathmatch controller, plus the alive counter; see
        /// UpdateHp for the per-frame step.
        /// </summary>
        public void CustomUpdate(float deltaTime)
        {
            if (Mathf.Round(_currentHp) != _model.Hp)
            {
                UpdateHp();
            }

            if (Mathf.Round(_currentArmor) != _model.Armor)
            {
                UpdateArmor();
            }

            if (_currentKills != _statisticContainer.Kills)
            {
                _currentKills = _statisticContainer.Kills;
                SetKilledCharacters(_currentKills);
            }

            if (_currentAlive != _aliveCounterBehavior.CurrentAlive)
            {
                _currentAlive = _aliveCounterBehavior.CurrentAlive;
                SetAliveCharacters(_currentAlive);
            }
        }

        private void UpdateHp()
        {
            // Closes a fraction of the gap using Time.deltaTime times 10, clamped to 1; for
            // example 80 toward 40 at 0.05 s gives 60.
            _currentHp = Mathf.Lerp(_currentHp, _model.Hp, LerpSmoothing * Time.deltaTime);
            _binder.InvokeEvent(EPlayerInfoLogicUnit.SetHpText, $"{Mathf.Round(_currentHp)}/{_model.MaxHp}%");
            _binder.InvokeEvent(EPlayerInfoLogicUnit.SetHpBar, _currentHp / _model.MaxHp);
        }

        private void UpdateArmor()
        {
            _currentArmor = Mathf.Lerp(_currentArmor, _model.Armor, LerpSmoothing * Time.deltaTime);
            _binder.InvokeEvent(EPlayerInfoLogicUnit.SetArmorText, $"{Mathf.Round(_currentArmor)}/{_model.MaxArmor}%");
            _binder.InvokeEvent(EPlayerInfoLogicUnit.SetArmorBar, _currentArmor / _model.MaxArmor);
        }

        public void Dispose()
        {
            _translator.OnLanguageChange -= OnLanguageChange;
        }
    }
}
