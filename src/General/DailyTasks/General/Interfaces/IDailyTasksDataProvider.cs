using System.Collections.Generic;
using General.DailyTasks.General.Data;

namespace General.DailyTasks.General.Interfaces
{
    /// <summary>
    /// Провайдер данных ежедневных заданий.
    /// </summary>
    public interface IDailyTasksDataProvider
    {
        /// <summary>
        /// Загружает данные ежедневных заданий.
        /// </summary>
        /// <param name="jsonPath">Путь до json с ежедневными заданиями.</param>
        void LoadData(string jsonPath);

        /// <summary>
        /// Возвращает все типы ежедневных заданий.
        /// </summary>
        /// <returns>Все типы ежедневных заданий.</returns>
        IEnumerable<DailyTaskData> GetAllDailyTasks();

        /// <summary>
        /// Возвращает ежедневные задания по заданному рангу звания.
        /// </summary>
        /// <param name="rank">Ранк звания.</param>
        /// <returns>Ежедневные задания по заданному рангу звания.</returns>
        IEnumerable<DailyTaskData> GetDailyTasksByRank(int rank);

        /// <summary>
        /// Возвращает рандомное ежедневное задание по заданному рангу звания.
        /// </summary>
        /// <param name="rank">Ранк звания.</param>
        /// <returns>Рандомное ежедневное задание по заданному рангу звания. </returns>
        DailyTaskData GetRandomDailyTaskByRank(int rank);

        /// <summary>
        /// Возвращает ежедневное задание по id.
        /// </summary>
        /// <param name="id">Id ежедневного задания.</param>
        /// <returns>Ежедневное задание по id.</returns>
        DailyTaskData GetDailyTaskById(int id);
    }
}
