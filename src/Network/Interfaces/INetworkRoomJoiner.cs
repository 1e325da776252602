/*
 * Joins either a random room by game mode and SQL filter or a specific room by id, and each call
 * reports a bool.
 */
using System;

namespace Network.Interfaces {
    public interface INetworkRoomJoiner<TGameModeType> : IDisposable where TGameModeType : struct {
        void JoinToRandomRoom(TGameModeType gameMode, string sqlFilter, Action<bool> resultCallback);
        void JoinToRoom(string roomId, Action<bool> resultCallback);
    }
}
