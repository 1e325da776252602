namespace General.Enums
{
    /// <summary>
    ///     Тип используемой карты.
    /// </summary>
    public enum EMapType
    {
        /// <summary>
        ///     Карта №1.
        /// </summary>
        Map01,

        /// <summary>
        ///     Карта №2.
        /// </summary>
        Map02,

        /// <summary>
        ///     Карта №3.
        /// </summary>
        Map03
    }
}
