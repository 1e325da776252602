using System.Collections.Generic;
using General.DailyTasks.General.Data;
using General.DailyTasks.General.Enums;

namespace General.DailyTasks.General.Interfaces
{
    /// <summary>
    /// Хранилище прогресса ежедневных заданий.
    /// </summary>
    public interface IDailyTasksProgressStorage
    {
        /// <summary>
        /// Инициализация.
        /// </summary>
        void Initialize();

        /// <summary>
        /// Возвращает данные прогресса ежедневных заданий.
        /// </summary>
        /// <returns>Данные прогресса ежедневных заданий.</returns>
        IEnumerable<DailyTaskProgressData> GetDailyTaskProgressDatas();

        /// <summary>
        /// Возвращает данные прогресса ежедневного задания по рангу звания.
        /// </summary>
        /// <param name="rank">Ранк звания.</param>
        /// <returns>Данные прогресса ежедневного задания по рангу звания.</returns>
        DailyTaskProgressData GetDailyTaskProgressDataByRank(int rank);

        /// <summary>
        /// Добавляет прогресс выполнения.
        /// </summary>
        /// <param name="taskType">Тип задания.</param>
        /// <param name="value">Прогресс выполнения.</param>
        void AddProgress(EDailyTasksType taskType, int value = 1);

        /// <summary>
        /// Записывает данные прогресса ежедневного задания.
        /// </summary>
        /// <param name="progressData">Данные прогресса ежедневного задания.</param>
        void SetDailyTaskProgressData(DailyTaskProgressData progressData);

        /// <summary>
        /// Сохраняет задания.
        /// </summary>
        void SaveTasks();
    }
}
