using General.DailyTasks.General.Data;

namespace General.DailyTasks.Lobby.Interfaces
{
    /// <summary>
    ///     Поведение наград за ежедневные задния.
    /// </summary>
    public interface IDailyTaskAwardBehavior
    {
        /// <summary>
        ///     Дает игроку награды.
        /// </summary>
        /// <param name="dailyTaskData">Данные ежедневного задания.</param>
        /// <param name="dailyTaskProgressData">Данные прогресса ежедневного задания.</param>
        void Award(DailyTaskData dailyTaskData, DailyTaskProgressData dailyTaskProgressData);
    }
}
