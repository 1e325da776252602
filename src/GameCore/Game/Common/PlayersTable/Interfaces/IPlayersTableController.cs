/*
 * Players table as a disposable window and logic object. SetOnClose takes the Action to run on
 * close, and UpdatePlayersTable refreshes the contents.
 */
using Engine.LBV.Interfaces;
using GameCore.Game.Common.PlayersTable.Enums;
using System;
using Engine.Extensions.WindowController.Interfaces;

namespace GameCore.Game.Common.PlayersTable.Interfaces
{
    public interface IPlayersTableController :
        ILogic<EPlayersTableLogicUnit>,
        IDisposable,
        IWindow
    {
        void SetOnClose(Action onClose);
        void UpdatePlayersTable();
    }
}
