/*
 * The player's state for the task held in one rank slot, saved as JSON by the progress storage.
 */
using System;

namespace General.DailyTasks.General.Data
{
    public class DailyTaskProgressData
    {
        public DailyTaskProgressData() { }

        public int Rank { get; set; }
        /// <summary>
        /// Id used to look up the task definition in the data provider.
        /// </summary>
        public int TaskId { get; set; }
        public int Progress { get; set; }
        public int TargetProgress { get; set; }

        public bool FullValueForDone { get; set; }
        
        public Nullable<DateTime> CreateTaskTime { get; set; }
        /// <summary>
        /// Set to the award time when the reward is granted.
        /// </summary>
        public Nullable<DateTime> StartTimerTime { get; set; }
    }
}
