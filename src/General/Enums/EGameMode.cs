namespace General.Enums
{
    /// <summary>
    ///     Зарезервировано.
    ///     Игровые режимы.
    /// </summary>
    public enum EGameMode
    {
        /// <summary>
        /// Nothing is 0, the default value of an unset EGameMode.
        /// </summary>
        Nothing,

        Deathmatch,

        Survival,

        Polygon
    }
}
