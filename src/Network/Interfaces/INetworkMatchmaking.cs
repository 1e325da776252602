/*
 * Matchmaking receives a room joiner and a room creator through setters, and JoinOrCreateRoom
 * takes the arguments both of them need and reports success as a bool.
 */
using System;

namespace Network.Interfaces {
    public interface INetworkMatchmaking<TGameModeType> where TGameModeType : struct {
        void SetNetworkRoomJoiner(INetworkRoomJoiner<TGameModeType> networkRoomJoiner);
        void SetNetworkRoomCreator(INetworkRoomCreator<TGameModeType> networkRoomCreator);
        void JoinOrCreateRoom(string mapKey, int maxPlayers, TGameModeType gameMode,
            string sqlFilter, int elo, int abTestTimeGroupId, Action<bool> resultCallback);
    }
}
