namespace General.Enums
{
    /// <summary>
    ///     Состояние перетаскиваемого объекта.
    /// </summary>
    public enum EDragEntityMoveState
    {
        /// <summary>
        ///     Стоит.
        /// </summary>
        Stop,

        /// <summary>
        ///     Перетаскивается.
        /// </summary>
        Drag,

        /// <summary>
        ///     Скролинг.
        /// </summary>
        Scroll,

        /// <summary>
        ///     Заморожен после Scroll.
        /// </summary>
        FreeScroll
    }
}
