/*
 * Supplies the map key, the room name and a game mode of type TGameModeType.
 */
using System;

namespace Network.Interfaces {
    public interface INetworkRoomDataProvider<TGameModeType> where TGameModeType : struct {
        string GetMapKey();
        String GetRoomName();
        TGameModeType GetGameMode();
    }
}
