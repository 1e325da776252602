namespace General.Shop.Bank.Enums
{
    /// <summary>
    /// Результат работы окна.
    /// </summary>
    public enum EShopBankWindowResult
    {
        /// <summary>
        /// Окно открывается.
        /// </summary>
        OnOpen,

        /// <summary>
        /// Окно закрывается.
        /// </summary>
        OnClose,

        /// <summary>
        /// Переход к окну скинов.
        /// </summary>
        OnSkins,

        /// <summary>
        /// Запускается процесс покупки.
        /// </summary>
        OnPurchaseProcess,

        /// <summary>
        /// Покупка произведена.
        /// </summary>
        OnPurchaseComplited
    }
}
