/*
 * Main menu buttons that a callback can be bound to through SubscribeButtons.
 */
namespace GameCore.Lobby.MainMenu.Enums
{
    public enum EMainMenuButton
    {
        StartGame,
        Bank
    }
}
