/*
 * Skin avatar controller for the lobby whose Initialize takes the Transform used as the skin's
 * parent.
 */
using General.SkinAvatarController.Interfaces;
using UnityEngine;

namespace GameCore.Lobby.LobbyAvatarController.Interfaces
{
    public interface ILobbyAvatarController : ISkinAvatarController
    {
        void Initialize(Transform skinParent);
    }
}
