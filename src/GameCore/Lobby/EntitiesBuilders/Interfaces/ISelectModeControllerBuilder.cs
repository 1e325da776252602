/*
 * Builder contract whose only member, Build, sets up the mode selection controller.
 */
namespace GameCore.Lobby.EntitiesBuilders.Interfaces
{
    public interface ISelectModeControllerBuilder
    {
        void Build();
    }
}
