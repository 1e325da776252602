/*
 * Inspector-set pairing of a lobby window type with the button that selects it.
 */
using System;
using GameCore.Lobby.Enums;
using UnityEngine.UI;

namespace GameCore.Lobby.LobbyWindows.Views
{
    [Serializable]
    public class LobbyWindowButton
    {
        public ELobbyWindowType LobbyWindowType;
        public Button Button;
    }
}
