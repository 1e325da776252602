/*
 * Builder contract whose only member, Build, sets up the network UI.
 */
namespace GameCore.Lobby.EntitiesBuilders.Interfaces
{
    public interface INetworkUiBuilder
    {
        void Build();
    }
}
