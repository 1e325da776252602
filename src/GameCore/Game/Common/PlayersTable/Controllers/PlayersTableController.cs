/*
 * Builds a sorted scoreboard from the character storage and pushes it to the view through a
 * binder. The constructor subscribes to storage changes, and while the table is open each change
 * rebuilds the rows; Dispose removes that subscription. The open button advances the window state
 * machine to the players table window. The close button runs the optional close callback and then
 * advances to the empty window. BinderInitialize must run before Show, Close or any update, since
 * they all use the binder.
 */
using System;
using System.Linq;
using Engine.Extensions.WindowFSM.Interfaces;
using Engine.LBV.Interfaces;
using GameCore.Game.Common.Characters.CharacterStorage.Interfaces;
using GameCore.Game.Common.Enums;
using GameCore.Game.Common.PlayersTable.Enums;
using GameCore.Game.Common.PlayersTable.Interfaces;

namespace GameCore.Game.Common.PlayersTable.Controllers
{
    public class PlayersTableController : IPlayersTableController
    {
        private readonly ICharactersStorage _charactersStorage;
        private readonly IWindowFSM<EGameWindowType> _windowFsm;

        private IBinder<EPlayersTableLogicUnit> _binder;
        private Action _onClose;
        private bool _isOpen;

        public PlayersTableController(ICharactersStorage charactersStorage, IWindowFSM<EGameWindowType> windowFsm)
        {
            _charactersStorage = charactersStorage;
            _windowFsm = windowFsm;
            _charactersStorage.OnChange += OnCharactersChange;
        }

        public void BinderInitialize(IBinder<EPlayersTableLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(EPlayersTableLogicUnit.OpenButtonPressed, o => _windowFsm.Advance(EGameWindowType.PlayersTableWindow));
            _binder.AddListenerObject(EPlayersTableLogicUnit.CloseButtonPressed, OnCloseButtonPressed);
        }

        public void SetOnClose(Action onClose)
        {
            _onClose = onClose;
        }

        public void Show()
        {
            _isOpen = true;
            UpdatePlayersTable();
            _binder.InvokeEvent(EPlayersTableLogicUnit.Show);
        }

        public void Close()
        {
            _isOpen = false;
            _binder.InvokeEvent(EPlayersTableLogicUnit.Hide);
        }

        public void UpdatePlayersTable()
        {
            // Order is most kills first, then fewest deaths, then most assists; e.g. A 5/2/1, B
            // 5/1/0 and C 3/0/4 rank B, A, C. Bots never count as local.
            var infos = _charactersStorage.GetCharacters()
                .Select(c => new PlayerInfo
                {
                    Nickname = c.Nickname,
                    Kills = c.StatisticContainer.Kills,
                    Deaths = c.StatisticContainer.Deaths,
                    Assists = c.StatisticContainer.Assists,
                    IsLocal = c.IsLocal && !c.IsBot
                })
                .OrderByDescending(i => i.Kills)
                .ThenBy(i => i.Deaths)
                .ThenByDescending(i => i.Assists)
                .ToList();

            // The view clears its old rows when it gets the count, so the count goes out before
            // the rows.
            _binder.InvokeEvent(EPlayersTableLogicUnit.SetNumberOfPlayers, infos.Count);

            for (var i = 0; i < infos.Count; i++)
            {
                // Places are 1-based and follow the sorted order.
                infos[i].Place = i + 1;
                _binder.InvokeEvent(EPlayersTableLogicUnit.AddInfo, infos[i]);
            }
        }

        public void Dispose()
        {
            _charactersStorage.OnChange -= OnCharactersChange;
            _onClose = null;
        }

        private void OnCharactersChange()
        {
            if (_isOpen)
                UpdatePlayersTable();
        }

        private void OnCloseButtonPressed(object someObject)
        {
            _onClose?.Invoke();
            _windowFsm.Advance(EGameWindowType.NothingWindow);
        }
    }
}
