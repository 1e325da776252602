/*
 * Shows one room's name, map, capacity and player count in a list row, and forwards join clicks
 * with that room's id.
 */
using System;
using Network.Interfaces.Data;
using UnityEngine;
using UnityEngine.UI;


namespace GameCore.Lobby.RoomSelector.Views
{
    public class RoomRowView : MonoBehaviour
    {
        [SerializeField] private Text _roomNameText;
        [SerializeField] private Text _mapNameText;
        [SerializeField] private Text _maxPlayersText;
        [SerializeField] private Text _playerCountText;
        [SerializeField] private Button _joinButton;

        public void SetData(INetworkRoomInfo roomInfo, Action<string> joinAction)
        {
            _roomNameText.text = roomInfo.RoomName;
            _mapNameText.text = roomInfo.MapName;
            _maxPlayersText.text = roomInfo.MaxPlayers.ToString();
            _playerCountText.text = $"{roomInfo.CountPlayers}/{roomInfo.MaxPlayers}";
            // Rows are pooled and refreshed repeatedly, so earlier runtime listeners are cleared
            // first; otherwise one click would fire one join for each earlier SetData call.
            _joinButton.onClick.RemoveAllListeners();
            _joinButton.onClick.AddListener(() =>
            {
                joinAction?.Invoke(roomInfo.Id);
            });
        }

        public void JoinButtonSetState(bool state)
        {
            _joinButton.interactable = state;
        }
    }
}
