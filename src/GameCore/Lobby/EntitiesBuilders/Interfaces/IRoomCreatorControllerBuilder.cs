/*
 * Builder contract whose only member, Build, sets up the room creator controller.
 */
namespace GameCore.Lobby.EntitiesBuilders.Interfaces
{
    public interface IRoomCreatorControllerBuilder
    {
        void Build();
    }
}
