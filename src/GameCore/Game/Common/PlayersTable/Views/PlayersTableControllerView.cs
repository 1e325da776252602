/*
 * Displays the players table. It listens on the binder for show, hide, player count and row units,
 * and raises open and close units when its buttons are clicked. Each refresh first resets the rows
 * through the count unit, then instantiates one text row per player under the rows parent.
 * OnDestroy disposes the binder.
 */
using System.Collections.Generic;
using Engine.LBV.Interfaces;
using GameCore.Game.Common.PlayersTable.Enums;
using UnityEngine;
using UnityEngine.UI;

namespace GameCore.Game.Common.PlayersTable.Views
{
    public class PlayersTableControllerView : MonoBehaviour, IView<EPlayersTableLogicUnit>
    {
        [SerializeField] private CanvasGroup _canvasGroup;
        [SerializeField] private Transform _rowsParent;
        [SerializeField] private Text _rowPrefab;
        [SerializeField] private Text _numberOfPlayersText;
        [SerializeField] private Button _openButton;
        [SerializeField] private Button _closeButton;

        private readonly List<Text> _rows = new List<Text>();

        private IBinder<EPlayersTableLogicUnit> _binder;

        public IEnumerable<Text> Rows => _rows;

        public void BinderInitialize(IBinder<EPlayersTableLogicUnit> binder)
        {
            _binder = binder;

            _binder.AddListenerObject(EPlayersTableLogicUnit.Show, o => SetVisible(true));
            _binder.AddListenerObject(EPlayersTableLogicUnit.Hide, o => SetVisible(false));
            _binder.AddListenerObject(EPlayersTableLogicUnit.SetNumberOfPlayers, SetNumberOfPlayers);
            _binder.AddListenerObject(EPlayersTableLogicUnit.AddInfo, AddInfo);

            _openButton.onClick.AddListener(() => _binder.InvokeEvent(EPlayersTableLogicUnit.OpenButtonPressed));
            _closeButton.onClick.AddListener(() => _binder.InvokeEvent(EPlayersTableLogicUnit.CloseButtonPressed));
        }

        private void SetVisible(bool isVisible)
        {
            // Hiding also turns off interaction and raycast blocking, so an invisible table does
            // not swallow clicks.
            _canvasGroup.alpha = isVisible ? 1f : 0f;
            _canvasGroup.interactable = isVisible;
            _canvasGroup.blocksRaycasts = isVisible;
        }

        private void SetNumberOfPlayers(object someObject)
        {
            // Acts as the reset for a refresh: every previous row object is destroyed and the list
            // emptied before new rows arrive.
            foreach (var row in _rows)
                Destroy(row.gameObject);
            _rows.Clear();

            _numberOfPlayersText.text = someObject.ToString();
        }

        private void AddInfo(object someObject)
        {
            var info = (PlayerInfo)someObject;
            var row = Instantiate(_rowPrefab, _rowsParent);
            // E.g. place 1, "Nick" with 5 kills, 2 deaths and 1 assist gives "1. Nick  5 / 2 / 1";
            // the local player's row is yellow.
            row.text = $"{info.Place}. {info.Nickname}  {info.Kills} / {info.Deaths} / {info.Assists}";
            row.color = info.IsLocal ? Color.yellow : Color.white;
            _rows.Add(row);
        }

        public void OnDestroy()
        {
            _binder?.Dispose();
        }
    }
}
