/*
 * Disposable award window with one entry point per content type, a skin sprite or a currency. Each
 * entry point takes a title and an Action<bool> named onClosed.
 */
using Engine.LBV.Interfaces;
using GameCore.Lobby.ItemAwardWindow.Enums;
using General.Enums;
using System;
using UnityEngine;

namespace GameCore.Lobby.ItemAwardWindow.Interfaces
{
    public interface IItemAwardWindowController :
        ILogic<EItemAwardWindowLogicUnity>,
        IDisposable
    {
        void ShowSkin(Sprite sprite, string title, Action<bool> onClosed);
        void ShowCurrency(ECurrencyType currencyType, string title, string caption, Action<bool> onClosed);
        void Close();
    }
}
