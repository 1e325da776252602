/*
 * Data class for room list elements; it declares no members.
 */
namespace GameCore.Lobby.RoomSelector.Data
{
    public class RoomElementData
    {
    }
}
