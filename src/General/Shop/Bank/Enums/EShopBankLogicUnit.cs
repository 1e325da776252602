namespace General.Shop.Bank.Enums
{
    /// <summary>
    ///     Юниты логики окна магазина банка.
    /// </summary>
    public enum EShopBankLogicUnit
    {
        /// <summary>
        /// ILogic keys for IShopBankController.
        /// </summary>
        Open,

        Close,

        AttachView,

        OpenSkinsButtonPressed,

        CloseButtonPressed
    }
}
