/*
 * Creates and joins a room from its settings, reporting the outcome to a bool callback.
 */
using System;

namespace Network.Interfaces {
    public interface INetworkRoomCreator<TGameModeType> : IDisposable where TGameModeType : struct {
        void CreateJoinRoom(string roomName, string mapKey, int maxPlayers, TGameModeType gameMode,
            int elo, int abTestTimeGroupId, Action<bool> onResultCallback);
    }
}
