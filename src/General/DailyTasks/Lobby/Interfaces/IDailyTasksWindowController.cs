/*
 * Daily tasks window controller: a logic handler keyed by EDailyTasksWindowLogicUnit that is also
 * updatable and disposable, with Initialize as its entry point.
 */
using System;
using General.DailyTasks.Lobby.Enums;
using Engine.Extensions.Unity.Interfaces;
using Engine.LBV.Interfaces;

namespace General.DailyTasks.Lobby.Interfaces
{
    public interface IDailyTasksWindowController : ILogic<EDailyTasksWindowLogicUnit>, IUpdatable, IDisposable
    {
        /// <summary>
        ///     Инициициализация окна ежедневных заданий.
        /// </summary>
        void Initialize();
    }
}
