using GameCore.Lobby.Enums;

namespace General.ABTests.Interfaces
{
    #region

    #endregion

    /// <summary>
    ///     Тест с набоем окна магазина на вкладку Lots.
    /// </summary>
    public interface IABTestLobbyShopFirstTab
    {
        /// <summary>
        /// Lobby window this test sets to open first.
        /// </summary>
        ELobbyWindowType WindowToOpen { get; }

        void Initialize();
    }
}
