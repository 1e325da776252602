namespace General.Enums
{
    /// <summary>
    ///     Список возможных валют игры.
    /// </summary>
    public enum ECurrencyType
    {
        /// <summary>
        ///     Мягкая, смотри в боевой пропуск.
        /// </summary>
        Soft,

        /// <summary>
        ///     Твердая, смотри в боевой пропуск.
        /// </summary>
        Hard,

        /// <summary>
        ///     Инап покупка, прямой запрос в маркет.
        /// </summary>
        IAP,

        /// <summary>
        ///     Просмотр видеорекламы.
        /// </summary>
        Ad,

        /// <summary>
        ///     Валюта за просмотр баннера на загрузке.
        /// </summary>
        Danger
    }
}
