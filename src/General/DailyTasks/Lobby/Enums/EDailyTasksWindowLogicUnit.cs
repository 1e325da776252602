namespace General.DailyTasks.Lobby.Enums
{
    /// <summary>
    /// Only unit, used as the ILogic key of IDailyTasksWindowController.
    /// </summary>
    public enum EDailyTasksWindowLogicUnit
    {
        /// <summary>
        /// Прикрепляет объекты окна.
        /// </summary>
        AttachObject,
    }
}
