namespace General.DailyTasks.Lobby.Enums
{
    /// <summary>
    ///     Юниты логики окна предупреждения о скипе ежедневного задания.
    /// </summary>
    public enum EDailyTaskSkipMessageLogicUnit
    {
        /// <summary>
        /// Unit keys for the skip-warning window's ILogic.
        /// </summary>
        Show,

        Close,

        ButtonApplyPress,

        ButtonCancelPress
    }
}
