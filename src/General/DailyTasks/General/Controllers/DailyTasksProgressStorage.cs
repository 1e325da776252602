/*
 * Holds the player's current daily task progress, one slot per rank, and saves it as JSON in
 * secure player prefs. Initialize must run before any other member; with nothing saved it creates
 * three empty slots for ranks 1 to 3. AddProgress updates matching tasks in memory, using the
 * definitions from the data provider, and nothing is persisted until SaveTasks is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LitJson;
using Engine.PluginWrappers.SecureData.PlayerPrefs.Interfaces;
using General.DailyTasks.General.Data;
using General.DailyTasks.General.Enums;
using General.DailyTasks.General.Interfaces;

namespace General.DailyTasks.General.Controllers
{
    internal class DailyTasksProgressStorage : IDailyTasksProgressStorage
    {
        private const string DailyTaskProgressPrefsKey = "dailyTaskProgress";
        /// <summary>
        /// Number of rank slots created on first run, for ranks 1 to 3.
        /// </summary>
        private const int RankCount = 3;

        private readonly IDailyTasksDataProvider _dailyTasksDataProvider;
        private readonly IPlayerPrefsSecure _playerPrefs;

        private IDictionary<int, DailyTaskProgressData> _dailyTaskProgress;

        public DailyTasksProgressStorage(IDailyTasksDataProvider dailyTasksDataProvider, 
            IPlayerPrefsSecure playerPrefs)
        {
            _dailyTasksDataProvider = dailyTasksDataProvider;
            _playerPrefs = playerPrefs;
        }

        public void Initialize()
        {
            var allProgressDatasString = _playerPrefs.GetString(DailyTaskProgressPrefsKey, string.Empty);
            if (string.IsNullOrEmpty(allProgressDatasString))
            {
                _dailyTaskProgress = new Dictionary<int, DailyTaskProgressData>();

                for (int i = 1; i <= RankCount; i++)
                {
                    // A null slot means no task is assigned to that rank yet; AddProgress skips
                    // null slots.
                    _dailyTaskProgress.Add(i, null);
                }
                return;
            }

            // Saved keys are the stringified ranks written by SaveTasks, parsed back to ints.
            _dailyTaskProgress = JsonMapper.ToObject<Dictionary<string, DailyTaskProgressData>>(allProgressDatasString)
                .ToDictionary(k => int.Parse(k.Key), v => v.Value);
        }

        public IEnumerable<DailyTaskProgressData> GetDailyTaskProgressDatas()
        {
            return _dailyTaskProgress.Values;
        }

        public DailyTaskProgressData GetDailyTaskProgressDataByRank(int rank)
        {
            // Returns null both for an unknown rank and for an empty slot.
            return _dailyTaskProgress.ContainsKey(rank) ? _dailyTaskProgress[rank] : null;
        }

        /// <summary>
        /// Applies one event of the given task type to every assigned, enabled task of that type;
        /// value defaults to one occurrence.
        /// </summary>
        public void AddProgress(EDailyTasksType taskType, int value = 1)
        {
            foreach (var progressData in _dailyTaskProgress)
            {
                if (progressData.Value != null)
                {
                    // Throws if a saved task id is no longer among the loaded definitions.
                    var taskData = _dailyTasksDataProvider.GetDailyTaskById(progressData.Value.TaskId);
                    
                    if (!taskData.Enabled)
                    {
                        continue;
                    }
                    
                    if (taskData.TaskType == taskType)
                    {
                        // Tasks of this kind are completed in one go, with progress jumping to the
                        // target, rather than adding up over events.
                        if (taskData.FullValueForDone)
                        {
                            // For these two types the task completes when the reported value is at
                            // most the target. For example, target 3 with value 2 completes, and
                            // value 5 does not.
                            if (taskType == EDailyTasksType.HitTheTopInBattleRoyale || 
                                taskType == EDailyTasksType.HitTheTopInDeatmatch)
                            {
                                if (taskData.Value >= value)
                                {
                                    progressData.Value.Progress = taskData.Value;
                                }

                                continue;
                            }
                            
                            // For other one-shot types the reported value must reach the target;
                            // for example, target 10 with value 12 sets progress to 10.
                            if (taskData.Value <= value)
                            {
                                progressData.Value.Progress = taskData.Value;
                            }
                        }
                        else
                        {
                            // Accumulates and clamps to the target. For example, target 5,
                            // progress 4 and value 3 gives 7, which is cut to 5. Completed tasks
                            // are left unchanged.
                            if (progressData.Value.Progress < taskData.Value)
                            {
                                progressData.Value.Progress += value;

                                if (progressData.Value.Progress > taskData.Value)
                                {
                                    progressData.Value.Progress = taskData.Value;
                                }
                            }
                        }
                    }
                }
            }
        }

        public void SaveTasks()
        {
            // Keys are written as strings because JSON object keys must be strings; Initialize
            // parses them back.
            var allProgressDatasString = JsonMapper.ToJson(_dailyTaskProgress.ToDictionary(k => k.Key.ToString(), v=> v.Value));
            _playerPrefs.SetString(DailyTaskProgressPrefsKey, allProgressDatasString);
        }

        public void SetDailyTaskProgressData(DailyTaskProgressData progressData)
        {
            if (progressData == null)
            {
                throw new Exception("Error. Setted progress data is null");
            }
            
            // Stores the data by its own Rank and replaces that slot. A rank outside 1 to 3 adds a
            // new slot.
            _dailyTaskProgress[progressData.Rank] = progressData;
        }
    }
}
