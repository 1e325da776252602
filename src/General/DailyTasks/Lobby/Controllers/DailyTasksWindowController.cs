/*
 * Builds and runs the lobby's list of daily task rows. Initialize pairs each stored progress slot
 * with its task definition, fills empty slots with a random task of the next rank, spawns a pooled
 * DailyTaskView per task and hands it to the window view through the binder. Each row cycles
 * through three states: in progress with a skip countdown, completed with a take button, and
 * locked for 24 hours after the reward is taken. When the lock ends, CustomUpdate swaps in a new
 * task. Skips go through IDailyTaskSkipMessage and, once confirmed, award the task and replace it
 * at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Engine.Extensions.CurrencyStorage.Interfaces;
using Engine.Extensions.Unity.Interfaces;
using Engine.Extensions.Unity.UnityTimeProvider.Interfaces;
using Engine.LBV.Interfaces;
using Engine.PluginWrappers.Advertisings.Enums;
using Engine.PluginWrappers.Advertisings.Interfaces;
using Engine.PluginWrappers.Localization.Interfaces;
using GameCore.Lobby.IconsDataProvider.Interfaces;
using General.AnalyticsEvents.Interfaces;
using General.DailyTasks.General.Data;
using General.DailyTasks.General.Interfaces;
using General.DailyTasks.Lobby.Enums;
using General.DailyTasks.Lobby.Interfaces;
using General.DailyTasks.Lobby.Views;
using General.Pool.Interfaces;
using UnityEngine;
using General.Enums;
using Engine.Extensions.AudioController.Interfaces;

namespace General.DailyTasks.Lobby.Controllers
{
    public class DailyTasksWindowController : IDailyTasksWindowController, IUpdatable
    {
        private const string DailyTaskViewName = "DailyTask";
        /// <summary>
        /// Lock time between taking a reward and the row receiving a new task.
        /// </summary>
        private readonly TimeSpan DailyDelayTimeSpan = new TimeSpan(24, 0, 0);
        private const string ClickSoundName = "click";

        private readonly ICurrencyStorage<ECurrencyType> _currencyStorage;
        private readonly IDailyTaskAwardBehavior _dailyTaskAwardBehavior;
        private readonly IDailyTasksDataProvider _dailyTasksDataProvider;
        private readonly IDailyTaskSkipMessage _dailyTaskSkipMessage;
        private readonly IDailyTasksProgressStorage _dailyTasksProgressStorage;
        private readonly IIconsDataProvider _iconsDataProvider;
        /// <summary>
        /// Rows currently shown. ReplaceDailyTaskToNew moves a replaced row's entry to the end, so
        /// list order follows replacements rather than rank.
        /// </summary>
        private readonly IList<DailyTaskUpdatable> _dailyTaskUpdatables;
        private readonly IPoolWrapper _poolWrapper;
        private readonly IUnityTimeProvider _unityTimeProvider;
        private readonly ITranslator _translator;
        private readonly IAnalyticsEvents _analytics;
        private readonly IAds _ads;
        private readonly IAudioController _audioController;

        private IBinder<EDailyTasksWindowLogicUnit> _binder;

        public DailyTasksWindowController(IDailyTasksDataProvider dailyTasksDataProvider,
            IDailyTaskAwardBehavior dailyTaskAwardBehavior,
            IDailyTasksProgressStorage dailyTasksProgressStorage,
            IDailyTaskSkipMessage dailyTaskSkipMessage,
            IPoolWrapper poolWrapper,
            IIconsDataProvider iconsDataProvider,
            ICurrencyStorage<ECurrencyType> currencyStorage,
            IUnityTimeProvider unityTimeProvider,
            IAnalyticsEvents analytics,
            ITranslator translator,
            IAds ads,
            IAudioController audioController)
        {
            _currencyStorage = currencyStorage;
            _dailyTaskAwardBehavior = dailyTaskAwardBehavior;
            _dailyTasksDataProvider = dailyTasksDataProvider;
            _dailyTaskSkipMessage = dailyTaskSkipMessage;
            _dailyTasksProgressStorage = dailyTasksProgressStorage;
            _iconsDataProvider = iconsDataProvider;
            _poolWrapper = poolWrapper;
            _unityTimeProvider = unityTimeProvider;
            _translator = translator;
            _analytics = analytics;
            _ads = ads;
            _audioController = audioController;

            _dailyTaskUpdatables = new List<DailyTaskUpdatable>();
        }

        public void BinderInitialize(IBinder<EDailyTasksWindowLogicUnit> binder)
        {
            _binder = binder;
        }

        /// <summary>
        /// Must run after BinderInitialize, because each spawned view is sent through _binder.
        /// </summary>
        public void Initialize()
        {
            var progressDatas = _dailyTasksProgressStorage.GetDailyTaskProgressDatas();
            var currentRank = 1;
            var needSaveAllData = false;
            // ToArray takes a snapshot before the loop, which writes to the same storage on every
            // pass.
            foreach (var progressData in progressDatas.ToArray())
            {
                // A null slot has no task yet, so a random one is drawn for currentRank; otherwise
                // the stored TaskId is looked up.
                var dailyTaskData = progressData != null ? _dailyTasksDataProvider.GetDailyTaskById(progressData.TaskId) : GetUniqueDailyTaskData(currentRank);

                // Missing or disabled tasks get no row and do not advance currentRank, so the next
                // empty slot is offered the same rank. Example: with slots [disabled task, null],
                // the null slot is filled with a rank 1 task.
                if (dailyTaskData == null || !dailyTaskData.Enabled)
                    continue;

                if (progressData == null)
                {
                    // A freshly drawn task exists only in memory until the single SaveTasks call
                    // after the loop.
                    needSaveAllData = true;
                }
                // Pooled rows spawn at the origin with no parent; the AttachObject event below
                // moves them into the window.
                var view = _poolWrapper.Spawn(DailyTaskViewName, Vector3.zero, Quaternion.identity, null).GetComponent<DailyTaskView>();
                var dailyProgressData = progressData ?? CreateDailyTaskProgressData(dailyTaskData);
                _dailyTasksProgressStorage.SetDailyTaskProgressData(dailyProgressData);
                var dailyTaskUpdatable = new DailyTaskUpdatable()
                {
                    Data = dailyTaskData,
                    ProgressData = dailyProgressData,
                    View = view
                };
                UpdateDailyTaskView(dailyTaskUpdatable);
                _dailyTaskUpdatables.Add(dailyTaskUpdatable);
                _binder.InvokeEvent(EDailyTasksWindowLogicUnit.AttachObject, view.transform);
                // Counts only rows that were actually created, so ranks follow the shown rows.
                currentRank++;
            }
            // Removed again in Dispose.
            _translator.OnLanguageChange += OnLanguageChange;

            if (needSaveAllData)
                _dailyTasksProgressStorage.SaveTasks();
        }

        /// <summary>
        /// Re-renders every row so captions and button texts use the new language. Countdown texts
        /// are refreshed by the next CustomUpdate.
        /// </summary>
        private void OnLanguageChange()
        {
            foreach (var dailyTaskUpdatable in _dailyTaskUpdatables)
            {
                UpdateDailyTaskView(dailyTaskUpdatable);
            }
        }

        /// <summary>
        /// A new task starts at zero progress, with its skip countdown starting now
        /// (CreateTaskTime) and no reward lock (StartTimerTime null).
        /// </summary>
        private DailyTaskProgressData CreateDailyTaskProgressData(DailyTaskData dailyTaskData)
        {
            return new DailyTaskProgressData()
            {
                Rank = dailyTaskData.Rank,
                TaskId = dailyTaskData.Id,
                Progress = 0,
                TargetProgress = dailyTaskData.Value,
                FullValueForDone = dailyTaskData.FullValueForDone,
                CreateTaskTime = _unityTimeProvider.DateTime,
                StartTimerTime = null
            };
        }

        /// <summary>
        /// Picks a random enabled task of the given rank whose TaskType is not on any shown row, or
        /// null when none qualifies. Ordering by UnityEngine.Random.value shuffles the candidates
        /// before the first one is taken.
        /// </summary>
        private DailyTaskData GetUniqueDailyTaskData(int rank)
        {
            return _dailyTasksDataProvider.GetAllDailyTasks()
                .Where(t => t != null && t.Enabled && _dailyTaskUpdatables.All(u => u.Data.TaskType != t.TaskType) && t.Rank == rank)
                .OrderBy(r => UnityEngine.Random.value)
                .FirstOrDefault();
        }

        /// <summary>
        /// The old row is still in _dailyTaskUpdatables during the lookup, so its own TaskType is
        /// excluded and the new task differs in type. When nothing else qualifies, the same
        /// definition is reused with fresh progress. The view is kept and the new entry is appended
        /// at the end. Because Remove and Add change the list, this must not run while
        /// _dailyTaskUpdatables is being enumerated.
        /// </summary>
        private DailyTaskUpdatable ReplaceDailyTaskToNew(DailyTaskUpdatable dailyTaskUpdatable)
        {
            var newTaskData = GetUniqueDailyTaskData(dailyTaskUpdatable.Data.Rank) ?? dailyTaskUpdatable.Data;
            var dailyProgressData = CreateDailyTaskProgressData(newTaskData);
            var newDailyTaskUpdatable = new DailyTaskUpdatable()
            {
                Data = newTaskData,
                ProgressData = dailyProgressData,
                View = dailyTaskUpdatable.View
            };
            _dailyTasksProgressStorage.SetDailyTaskProgressData(dailyProgressData);
            _dailyTasksProgressStorage.SaveTasks();
            // Remove matches by struct value equality, comparing Data, ProgressData and View.
            _dailyTaskUpdatables.Remove(dailyTaskUpdatable);
            _dailyTaskUpdatables.Add(newDailyTaskUpdatable);
            return newDailyTaskUpdatable;
        }

        /// <summary>
        /// Renders one row from its progress and rebinds the action button. Rows with
        /// StartTimerTime set are only locked here; their countdown text comes from
        /// CheckAvailableNewTasksTimer.
        /// </summary>
        private void UpdateDailyTaskView(DailyTaskUpdatable dailyTaskUpdatable)
        {
            if (dailyTaskUpdatable.ProgressData.StartTimerTime != null)
            {
                dailyTaskUpdatable.View.SetLockState(true);
            }
            else
            {
                dailyTaskUpdatable.View.SetLockState(false);

                // FullValueForDone tasks are all-or-nothing: exactly Value gives 1 and anything
                // else gives 0. Other tasks show the fraction, and the float cast keeps it from
                // truncating. Example: Progress 3 of Value 10 gives 0.3 and the text 3/10.
                var progressProgressValue = dailyTaskUpdatable.Data.FullValueForDone
                    ? dailyTaskUpdatable.ProgressData.Progress == dailyTaskUpdatable.Data.Value
                        ? 1
                        : 0
                    : (float)dailyTaskUpdatable.ProgressData.Progress / dailyTaskUpdatable.Data.Value;

                var progressText = dailyTaskUpdatable.Data.FullValueForDone
                    ? dailyTaskUpdatable.ProgressData.Progress == dailyTaskUpdatable.Data.Value
                        ? $"1/1"
                        : $"0/1"
                    : $"{dailyTaskUpdatable.ProgressData.Progress}/{dailyTaskUpdatable.Data.Value}";

                // The translation key is DailyTasks/ plus the TaskType name, and Value is
                // substituted for any {0} in the translated text.
                dailyTaskUpdatable.View.SetInfo(
                    string.Format(_translator.Get($"DailyTasks/{dailyTaskUpdatable.Data.TaskType.ToString()}"), dailyTaskUpdatable.Data.Value),
                    progressText,
                    progressProgressValue);

                dailyTaskUpdatable.View.SetReward(_iconsDataProvider.GetCurrencySprite(dailyTaskUpdatable.Data.RewardType), dailyTaskUpdatable.Data.RewardValue);

                // Completed means Progress is at or above Value; see DailyTaskUpdatable.
                if (dailyTaskUpdatable.IsCompleted)
                {
                    dailyTaskUpdatable.View.SetTakeRewarInfo(_translator.Get("TAKE"));
                    // Taking the reward locks the row and starts the 24-hour timer before
                    // awarding. Progress is reset to 0, so with a Value above zero the row no
                    // longer reads as completed.
                    dailyTaskUpdatable.View.SetActionCallback(() =>
                    {
                        _audioController.AudioController2D.PlayOneSound(ClickSoundName);
                        dailyTaskUpdatable.View.SetLockState(true);
                        dailyTaskUpdatable.ProgressData.StartTimerTime = _unityTimeProvider.DateTime;
                        dailyTaskUpdatable.ProgressData.Progress = 0;
                        _dailyTaskAwardBehavior.Award(dailyTaskUpdatable.Data, dailyTaskUpdatable.ProgressData);
                        _analytics.SendEventDailyChallenge(AnalyticsEvents.Enums.EDailyChallengeResult.Finish, dailyTaskUpdatable.Data.TaskType.ToString(),
                            _dailyTaskUpdatables.Select(t => t.Data.TaskType.ToString()).ToList());
                    });
                }
                else
                {
                    // Once the skip countdown has expired, CreateTaskTime is null and the skip
                    // button is enabled here. While the countdown runs, CheckAvailableSkipTimer
                    // sets the button text and state each frame.
                    if (dailyTaskUpdatable.ProgressData.CreateTaskTime == null)
                    {
                        dailyTaskUpdatable.View.SetSkipInfo(string.Empty, _translator.Get("SKIP"), true);
                    }

                    dailyTaskUpdatable.View.SetActionCallback(() =>
                    {
                        _audioController.AudioController2D.PlayOneSound(ClickSoundName);
                        // A skip grants the task's reward, then swaps in a new task on the same
                        // view and re-renders it, which also rebinds this button.
                        Action skipAction = () =>
                        {
                            _dailyTaskAwardBehavior.Award(dailyTaskUpdatable.Data, dailyTaskUpdatable.ProgressData);

                            var newDailyTaskUpdatable = ReplaceDailyTaskToNew(dailyTaskUpdatable);
                            UpdateDailyTaskView(newDailyTaskUpdatable);
                        };
                        // The dialog shows the skip cost, and the task's reward currency and value
                        // as the completed offer.
                        _dailyTaskSkipMessage.Show(dailyTaskUpdatable.Data.SkipType, dailyTaskUpdatable.Data.SkipCost, dailyTaskUpdatable.Data.RewardType, dailyTaskUpdatable.Data.RewardValue, (result) =>
                        {
                            _audioController.AudioController2D.PlayOneSound(ClickSoundName);
                            if (result)
                            {
                                if (dailyTaskUpdatable.Data.SkipType == ECurrencyType.Ad)
                                {
                                    // The task is skipped only when the ad reports Finished; any
                                    // other result just closes the dialog.
                                    _ads.ShowRewarded((adsResult) =>
                                    {
                                        if (adsResult == EShowResult.Finished)
                                        {
                                            skipAction.Invoke();
                                            _analytics.SendEventVideoAdsWatch(AnalyticsEvents.Enums.EVideoAdsWatchPlacement.MainScreen, EShowResult.Finished);
                                        }
                                        _dailyTaskSkipMessage.Close();
                                    });
                                }
                                else
                                {                                    
                                    // Non-ad skips run the skip action first and then spend
                                    // SkipCost. For Soft currency, the dialog already disabled
                                    // Apply when the balance was short at Show time.
                                    skipAction.Invoke();
                                    _currencyStorage.SpendCurrency(dailyTaskUpdatable.Data.SkipType, dailyTaskUpdatable.Data.SkipCost);
                                    _dailyTaskSkipMessage.Close();
                                }
                                // Skip analytics is sent as soon as Apply is chosen, on both the
                                // ad and the currency path.
                                _analytics.SendEventDailyChallenge(AnalyticsEvents.Enums.EDailyChallengeResult.Skip, dailyTaskUpdatable.Data.TaskType.ToString(),
                                    _dailyTaskUpdatables.Select(t => t.Data.TaskType.ToString()).ToList());
                            }
                            else
                            {
                                _dailyTaskSkipMessage.Close();
                            }
                        });
                    });
                }
            }
        }

        /// <summary>
        /// Per-frame tick that checks each row's reward lock first, then its skip countdown. When a
        /// lock expires, the row is replaced, which edits _dailyTaskUpdatables. The loop therefore
        /// stops for this frame, since continuing would make the List enumerator throw. The
        /// remaining rows are checked on the next tick.
        /// </summary>
        public void CustomUpdate(float deltaTime)
        {
            foreach (var dataTaskUpdatable in _dailyTaskUpdatables)
            {
                if (CheckAvailableNewTasksTimer(dataTaskUpdatable))
                    break;

                CheckAvailableSkipTimer(dataTaskUpdatable);
            }
        }

        /// <summary>
        /// Counts down from CreateTaskTime plus SkipTimeMinutes. Example: created at 10:00 with
        /// SkipTimeMinutes 30, at 10:20 the row shows 00:10:00 and the button is disabled. At
        /// 10:30, CreateTaskTime is cleared and saved, and the skip button is enabled.
        /// </summary>
        private void CheckAvailableSkipTimer(DailyTaskUpdatable dailyTaskUpdatable)
        {
            if (dailyTaskUpdatable.IsCompleted)
                return;

            if (dailyTaskUpdatable.ProgressData.CreateTaskTime != null)
            {
                var timer = dailyTaskUpdatable.ProgressData.CreateTaskTime.Value.Add(new TimeSpan(0, dailyTaskUpdatable.Data.SkipTimeMinutes, 0)).Subtract(_unityTimeProvider.DateTime);
                if (timer.TotalSeconds <= 0f)
                {
                    dailyTaskUpdatable.ProgressData.CreateTaskTime = null;
                    dailyTaskUpdatable.View.SetSkipInfo(string.Empty, _translator.Get("SKIP"), true);
                    _dailyTasksProgressStorage.SetDailyTaskProgressData(dailyTaskUpdatable.ProgressData);
                    _dailyTasksProgressStorage.SaveTasks();
                }
                else
                {
                    // The hh format shows only the hours part of the TimeSpan, without days.
                    dailyTaskUpdatable.View.SetSkipInfo(timer.ToString(@"hh\:mm\:ss"), _translator.Get("SKIP"), false);
                }
            }
        }

        /// <summary>
        /// Returns true only when the row was replaced, which tells CustomUpdate to stop iterating.
        /// Example: a reward taken at 09:00 shows 12:00:00 at 21:00, and from 09:00 the next day
        /// the row gets a new task.
        /// </summary>
        private bool CheckAvailableNewTasksTimer(DailyTaskUpdatable dailyTaskUpdatable)
        {
            if (dailyTaskUpdatable.ProgressData.StartTimerTime != null)
            {
                var timeUntilUnlock = dailyTaskUpdatable.ProgressData.StartTimerTime.Value.Add(DailyDelayTimeSpan).Subtract(_unityTimeProvider.DateTime);

                if (timeUntilUnlock.TotalSeconds <= 0f)
                {
                    var newDailyTaskUpdatable = ReplaceDailyTaskToNew(dailyTaskUpdatable);
                    UpdateDailyTaskView(newDailyTaskUpdatable);
                    return true;
                }
                else
                {
                    dailyTaskUpdatable.View.SetLockInfo(timeUntilUnlock.ToString(@"hh\:mm\:ss"));
                }
            }
            return false;
        }

        public void Dispose()
        {
            _translator.OnLanguageChange -= OnLanguageChange;
        }
    }

    /// <summary>
    /// Ties a task definition to its saved progress and its row view. Being a struct, it is copied
    /// into the list and into lambdas, and replacement builds a new one rather than editing the
    /// old.
    /// </summary>
    public struct DailyTaskUpdatable
    {
        public DailyTaskData Data;
        public DailyTaskProgressData ProgressData;
        public DailyTaskView View;
        /// <summary>
        /// Progress at or above Value counts as completed.
        /// </summary>
        public bool IsCompleted => ProgressData.Progress >= Data.Value;
    }
}
