namespace General.Enums
{
    /// <summary>
    ///     Список игровых сцен.
    /// </summary>
    public enum ESceneType
    {
        /// <summary>
        ///     Сцена логина.
        /// </summary>
        Login,

        /// <summary>
        ///     Лоби.
        /// </summary>
        Lobby,

        /// <summary>
        ///     Предыгровая.
        /// </summary>
        Base,

        /// <summary>
        ///     Игровая сцена.
        /// </summary>
        Game,

        /// <summary>
        ///     Лоадинг.
        /// </summary>
        Loading,
        
        /// <summary>
        /// Сцена полигоном уничтожения.
        /// </summary>
        Polygon
    }
}
