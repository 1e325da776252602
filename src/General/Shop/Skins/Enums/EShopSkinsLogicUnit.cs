namespace General.Shop.Skins.Enums
{
    /// <summary>
    ///     Юниты логики окна магазина скинов.
    /// </summary>
    public enum EShopSkinsLogicUnit
    {
        /// <summary>
        /// ILogic keys for the skins shop window.
        /// </summary>
        Open,

        Close,

        OpenBankButtonPressed,

        AttachSkinView,

        Retranslate,

        RestorePurchasesPressed,

        RestoreButtonEnable,

        CloseButtonPressed
    }
}
