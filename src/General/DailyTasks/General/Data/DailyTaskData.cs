/*
 * Definition of one daily task as read from JSON. The public parameterless constructor and
 * settable properties let JsonMapper fill it.
 */
using General.DailyTasks.General.Enums;
using General.Enums;

namespace General.DailyTasks.General.Data
{
    public class DailyTaskData
    {
        public DailyTaskData() { }

        public int Id { get; set; }
        public int Rank { get; set; }
        public int RewardValue { get; set; }
        public int SkipCost { get; set; }
        public int SkipTimeMinutes { get; set; }
        /// <summary>
        /// Target amount that AddProgress compares with progress and with reported values.
        /// </summary>
        public int Value { get; set; }

        /// <summary>
        /// AddProgress skips tasks that are not enabled.
        /// </summary>
        public bool Enabled { get; set; }
        /// <summary>
        /// Makes AddProgress complete the task from a single report instead of adding up reports.
        /// </summary>
        public bool FullValueForDone { get; set; }

        public ECurrencyType RewardType { get; set; }
        public ECurrencyType SkipType { get; set; }
        public EDailyTasksType TaskType { get; set; }
    }
}
