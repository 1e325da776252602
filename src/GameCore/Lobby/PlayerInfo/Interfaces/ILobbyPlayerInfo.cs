/*
 * Disposable logic contract with direct setters for the lobby's nickname string and integer
 * danger.
 */
using Engine.LBV.Interfaces;
using GameCore.Lobby.PlayerInfo.Enums;
using System;

namespace GameCore.Lobby.PlayerInfo.Interfaces
{
    public interface ILobbyPlayerInfo :
        ILogic<ELobbyPlayerInfoLogicUnit>,
        IDisposable
    {
        void SetNickname(string nickname);
        void SetDanger(int danger);
    }
}
