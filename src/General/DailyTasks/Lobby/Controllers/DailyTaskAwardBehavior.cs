/*
 * Grants the reward for a completed daily task. It first stamps the current time as the progress
 * entry's timer start, then stores and saves the entry. Only after that does it credit the reward
 * and show the award window, which plays a click sound and closes when its callback fires. Danger
 * rewards go to SharedData fields; every other currency goes to the currency storage.
 */
using System;
using Engine.Extensions.AudioController.Interfaces;
using Engine.Extensions.CurrencyStorage.Interfaces;
using Engine.Extensions.Unity.UnityTimeProvider.Interfaces;
using Engine.PluginWrappers.Localization.Interfaces;
using General.DailyTasks.General.Data;
using General.DailyTasks.General.Interfaces;
using GameCore.Lobby.ItemAwardWindow.Interfaces;
using GameCore.Shared;
using General.DailyTasks.Lobby.Interfaces;
using General.Enums;

namespace General.DailyTasks.Lobby.Controllers
{
    public class DailyTaskAwardBehavior : IDailyTaskAwardBehavior
    {
        private const string ClickSoundName = "click";
        
        private readonly SharedData _sharedData;
        private readonly IDailyTasksProgressStorage _dailyTasksProgressStorage;
        private readonly ICurrencyStorage<ECurrencyType> _currencyStorage;
        private readonly IItemAwardWindowController _itemAwardWindowController;
        private readonly ITranslator _translator;
        private readonly IUnityTimeProvider _unityTimeProvider;
        private readonly IAudioController _audioController;

        public DailyTaskAwardBehavior(IDailyTasksProgressStorage dailyTasksProgressStorage, SharedData sharedData, ICurrencyStorage<ECurrencyType> currencyStorage, 
            IItemAwardWindowController itemAwardWindowController, ITranslator translator, IUnityTimeProvider unityTimeProvider,
            IAudioController audioController)
        {
            _dailyTasksProgressStorage = dailyTasksProgressStorage;
            _sharedData = sharedData;
            _currencyStorage = currencyStorage;
            _itemAwardWindowController = itemAwardWindowController;
            _translator = translator;
            _unityTimeProvider = unityTimeProvider;
            _audioController = audioController;
        }

        public void Award(DailyTaskData dailyTaskData, DailyTaskProgressData dailyTaskProgressData)
        {
            // The progress entry is saved before any reward is credited.
            dailyTaskProgressData.StartTimerTime = _unityTimeProvider.DateTime;

            // Stores the entry by its rank, replacing whatever task entry held that slot.
            _dailyTasksProgressStorage.SetDailyTaskProgressData(dailyTaskProgressData);
            _dailyTasksProgressStorage.SaveTasks();

            // Danger is not kept in the currency storage. It is added to two SharedData counters,
            // which are then saved.
            if (dailyTaskData.RewardType == ECurrencyType.Danger)
            {
                // Both the internal and the public counter grow by the same reward amount.
                _sharedData.PlayerDangerInternal += dailyTaskData.RewardValue;
                _sharedData.PlayerDangerPublic += dailyTaskData.RewardValue;
                _sharedData.Save();
                // The window's result argument is ignored; any response plays the sound and closes
                // the window.
                _itemAwardWindowController.ShowCurrency(dailyTaskData.RewardType, _translator.Get("REWARD"), dailyTaskData.RewardValue.ToString(), (result) =>
                {
                    _audioController.AudioController2D.PlayOneSound(ClickSoundName, 1f);
                    _itemAwardWindowController.Close();
                });
            }
            else
            {
                // Every other reward type is credited through the currency storage, without a
                // SharedData save here.
                _currencyStorage.AddCurrency(dailyTaskData.RewardType, dailyTaskData.RewardValue);
                _itemAwardWindowController.ShowCurrency(dailyTaskData.RewardType, _translator.Get("REWARD"), dailyTaskData.RewardValue.ToString(), (result) =>
                {
                    _audioController.AudioController2D.PlayOneSound(ClickSoundName, 1f);
                    _itemAwardWindowController.Close();
                });
            }
        }
    }
}
