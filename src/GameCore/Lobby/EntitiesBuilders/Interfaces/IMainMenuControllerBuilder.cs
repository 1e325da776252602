/*
 * Builder contract whose only member, Build, sets up the main menu controller.
 */
namespace GameCore.Lobby.EntitiesBuilders.Interfaces
{
    public interface IMainMenuControllerBuilder
    {
        void Build();
    }
}
