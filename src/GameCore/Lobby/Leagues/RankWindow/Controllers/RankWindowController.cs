/*
 * Drives the league rank window's logic. It listens on a shared binder for button presses raised
 * by the view. It pushes league data, danger texts, the highlighted league and the reward button
 * state back through the same binder. BinderInitialize has to run before Initialize, Show or
 * Close, since they all send through the stored binder. The player's public danger value picks the
 * current league, and claiming a reward pays soft currency for every league above the saved
 * maximum up to that league, then raises the saved maximum. Debug builds also expose buttons that
 * shift both danger values by a fixed step.
 */
using System;
using Engine.Extensions.AudioController.Interfaces;
using Engine.Extensions.ConfigsProvider.Interfaces;
using Engine.Extensions.CurrencyStorage.Interfaces;
using Engine.Extensions.WindowController.Interfaces;
using Engine.LBV.Interfaces;
using Engine.PluginWrappers.Localization.Interfaces;
using GameCore.Lobby.ItemAwardWindow.Interfaces;
using GameCore.Lobby.Leagues.LeagueDataProvider.Data;
using GameCore.Lobby.Leagues.LeagueDataProvider.Enums;
using GameCore.Lobby.Leagues.LeagueDataProvider.Interfaces;
using GameCore.Lobby.Leagues.RankWindow.Enums;
using GameCore.Lobby.Leagues.RankWindow.Interfaces;
using GameCore.Shared;
using General.Enums;

namespace GameCore.Lobby.Leagues.RankWindow.Controllers
{
    public class RankWindowController : IRankWindowController
    {
        /// <summary>
        /// Step applied to both the public and internal danger values by the debug add and remove
        /// buttons.
        /// </summary>
        private const int AddRemoveDangerValue = 100;
        private const string ClickSoundName = "click";

        private readonly IConfigsProvider<EConfigProperty> _configsProvider;
        private readonly ICurrencyStorage<ECurrencyType> _currencyStorage;
        private readonly IItemAwardWindowController _itemAwardWindowController;
        private readonly ILeagueDataProvider _leagueDataProvider;
        private readonly ITranslator _translator;
        private readonly IAudioController _audioController;
        private readonly SharedData _sharedData;

        private IBinder<ERankWindowLogicUnit> _binder;
        /// <summary>
        /// Set by SubscribeWindowResult and cleared by Dispose; the press handlers call it
        /// null-conditionally, so with no subscriber a press only plays the click sound.
        /// </summary>
        private Action<ERankWindowResult> _onWindowResult;

        public RankWindowController(SharedData sharedData, ILeagueDataProvider leagueDataProvider,
            IItemAwardWindowController itemAwardWindowController, ITranslator translator,
            ICurrencyStorage<ECurrencyType> currencyStorage, IConfigsProvider<EConfigProperty> configsProvider,
            IAudioController audioController)
        {
            _configsProvider = configsProvider;
            _currencyStorage = currencyStorage;
            _itemAwardWindowController = itemAwardWindowController;
            _leagueDataProvider = leagueDataProvider;
            _sharedData = sharedData;
            _translator = translator;
            _audioController = audioController;
        }

        public void BinderInitialize(IBinder<ERankWindowLogicUnit> binder)
        {
            _binder = binder;

            _binder.AddListenerObject(ERankWindowLogicUnit.OpenButtonPress, OpenButtonPress);
            _binder.AddListenerObject(ERankWindowLogicUnit.CloseButtonPress, CloseButtonPress);
            _binder.AddListenerObject(ERankWindowLogicUnit.RewardButtonPress, RewardButtonPress);
            _binder.AddListenerObject(ERankWindowLogicUnit.AddDangerButtonPress, AddDangerButtonPress);
            _binder.AddListenerObject(ERankWindowLogicUnit.RemoveDangerButtonPress, RemoveDangerButtonPress);
        }

        /// <summary>
        /// Fills the league elements from all league data and shows the debug danger controls only
        /// when the config marks a debug build. It then sets the highlighted league and the reward
        /// button state.
        /// </summary>
        public void Initialize()
        {
            var leaguesData = _leagueDataProvider.GetAllLeaguesData();
            _binder.InvokeEvent(ERankWindowLogicUnit.InitializeView, leaguesData);

            var isDebugBuild = _configsProvider.GetBooleanValue(EConfigProperty.IsDebugBuild);
            _binder.InvokeEvent(ERankWindowLogicUnit.SetInternalDangerVisible, isDebugBuild);

            UpdateRewardButtonState();
        }

        public void SubscribeWindowResult(Action<ERankWindowResult> onWindowResult)
        {
            _onWindowResult = onWindowResult;
        }

        /// <summary>
        /// A reward is pending when the league derived from the public danger value lies above the
        /// saved MaxLeague. The comparison uses the enum's underlying values, so a league counts as
        /// higher only if its value is larger.
        /// </summary>
        private void UpdateRewardButtonState()
        {
            var maxLeague = _sharedData.MaxLeague;
            var currentLeague = _leagueDataProvider.GetLeagueTypeFromValue(_sharedData.PlayerDangerPublic);

            _binder.InvokeEvent(ERankWindowLogicUnit.SetCurrentLeagueElement, currentLeague);

            if (currentLeague > maxLeague)
            {
                _binder.InvokeEvent(ERankWindowLogicUnit.SetRewardButtonState, true);
            }
            else
            {
                _binder.InvokeEvent(ERankWindowLogicUnit.SetRewardButtonState, false);
            }
        }

        private void UpdateDangerValues()
        {
            _binder.InvokeEvent(ERankWindowLogicUnit.SetDangerText, _sharedData.PlayerDangerPublic.ToString());
            _binder.InvokeEvent(ERankWindowLogicUnit.SetInternalDangerText,
                _sharedData.PlayerDangerInternal.ToString());
        }

        /// <summary>
        /// Raises and persists MaxLeague to the current league and never lowers it. If danger drops
        /// and later climbs back, leagues at or below the stored maximum do not make a reward
        /// pending again.
        /// </summary>
        private void UpdateMaxLeagueValue()
        {
            var maxLeague = _sharedData.MaxLeague;
            var currentLeague = _leagueDataProvider.GetLeagueTypeFromValue(_sharedData.PlayerDangerPublic);

            if (currentLeague > maxLeague)
            {
                _sharedData.MaxLeague = currentLeague;
                _sharedData.Save();
            }
        }

        #region Press button handles

        private void OpenButtonPress(object someObject)
        {
            _audioController.AudioController2D.PlayOneSound(ClickSoundName, 1f);

            _onWindowResult?.Invoke(ERankWindowResult.Open);
        }

        private void CloseButtonPress(object someObject)
        {
            _audioController.AudioController2D.PlayOneSound(ClickSoundName, 1f);

            _onWindowResult?.Invoke(ERankWindowResult.Close);
        }

        private void RewardButtonPress(object someObject)
        {
            _audioController.AudioController2D.PlayOneSound(ClickSoundName, 1f);

            var maxLeague = _sharedData.MaxLeague;
            var currentLeague = _leagueDataProvider.GetLeagueTypeFromValue(_sharedData.PlayerDangerPublic);

            // Example: with MaxLeague at underlying value 1 and the current league at 3, the loop
            // adds the RewardValue of leagues 2 and 3; the saved maximum itself is skipped.
            if (currentLeague > maxLeague)
            {
                var softReward = 0;

                for (var i = maxLeague + 1; i <= currentLeague; i++)
                {
                    softReward += _leagueDataProvider.GetLeagueData(i).RewardValue;
                }

                // Currency is granted before the award window is shown; the window's callback only
                // plays a click and closes it.
                _currencyStorage.AddCurrency(ECurrencyType.Soft, softReward);

                _itemAwardWindowController.ShowCurrency(ECurrencyType.Soft, _translator.Get("REWARD"),
                    softReward.ToString(), result =>
                    {
                        _audioController.AudioController2D.PlayOneSound(ClickSoundName, 1f);
                        _itemAwardWindowController.Close();
                    });

                // Saving the new maximum here makes a second press, before any danger change, fail
                // the league check, so the same leagues are not paid twice.
                UpdateMaxLeagueValue();
                _binder.InvokeEvent(ERankWindowLogicUnit.SetRewardButtonState, false);
            }
        }

        private void AddDangerButtonPress(object someObject)
        {
            // The build flag is checked again on each press, not only when the buttons are shown
            // in Initialize.
            if (_configsProvider.GetBooleanValue(EConfigProperty.IsDebugBuild))
            {
                _sharedData.PlayerDangerPublic += AddRemoveDangerValue;
                _sharedData.PlayerDangerInternal += AddRemoveDangerValue;
                _sharedData.Save();

                UpdateRewardButtonState();
                UpdateDangerValues();
            }
        }

        private void RemoveDangerButtonPress(object someObject)
        {
            // Both values must stay strictly above zero after the step: 150 drops to 50, but 100
            // is refused because it would reach 0. Adding has no upper check.
            if (_configsProvider.GetBooleanValue(EConfigProperty.IsDebugBuild)
                && _sharedData.PlayerDangerPublic - AddRemoveDangerValue > 0
                && _sharedData.PlayerDangerInternal - AddRemoveDangerValue > 0)
            {
                _sharedData.PlayerDangerPublic -= AddRemoveDangerValue;
                _sharedData.PlayerDangerInternal -= AddRemoveDangerValue;
                _sharedData.Save();

                UpdateRewardButtonState();
                UpdateDangerValues();
            }
        }

        #endregion

        /// <summary>
        /// Only the danger texts are refreshed on each show; the league highlight and reward button
        /// keep their last state.
        /// </summary>
        public void Show()
        {
            _binder.InvokeEvent(ERankWindowLogicUnit.Show, null);

            UpdateDangerValues();
        }

        public void Close()
        {
            _binder.InvokeEvent(ERankWindowLogicUnit.Hide, null);
        }

        /// <summary>
        /// Drops only the result callback; the binder itself is disposed by the view's OnDestroy.
        /// </summary>
        public void Dispose()
        {
            _onWindowResult = null;
        }
    }
}
