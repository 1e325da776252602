/*
 * Connects the lobby tab buttons to the lobby window state machine and keeps the highlighted tab
 * in step with it. The constructor subscribes ChangeWindow to the machine's OnChangeWindow, and
 * BinderInitialize registers the press handlers. A press comes in from the view as
 * SelectButtonPressed or CommingSoonPressed. The handler advances the machine, plays the click and
 * sends SelectButton back, so the view disables the chosen tab. Show and Close only forward open
 * and close events to the view through the binder.
 */
using Engine.Extensions.AudioController.Interfaces;
using Engine.Extensions.WindowFSM.Interfaces;
using Engine.LBV.Interfaces;
using Engine.PluginWrappers.Localization.Interfaces;
using General.ABTests.Interfaces;
using General.MessageBox.Interfaces;
using GameCore.Lobby.Enums;
using GameCore.Lobby.LobbyWindows.Enums;
using GameCore.Lobby.LobbyWindows.Interfaces;
using UnityEngine;

namespace GameCore.Lobby.LobbyWindows.Controllers
{
    public class LobbyWindowsController : ILobbyWindowsController
    {
        private const string CommingSoonMessageCaptionKey = "WARNING";
        private const string CommingSoonMessageTextKey = "COMMING_SOON";
        private const string ClickSound = "click";
        
        private readonly IWindowFSM<ELobbyWindowType> _windowFsm;
        private readonly IAudioController _audioController;
        private readonly IMessageBox _messageBox;
        private readonly ITranslator _translator;
        private readonly IABTestLobbyShopFirstTab _aBTestLobbyShopFirstTab;

        private IBinder<ELobbyWindowsLogicUnit> _binder;

        public LobbyWindowsController(IWindowFSM<ELobbyWindowType> windowFsm, IAudioController audioController, IMessageBox messageBox, ITranslator translator, IABTestLobbyShopFirstTab aBTestLobbyShopFirstTab)
        {
            _windowFsm = windowFsm;
            _audioController = audioController;
            _messageBox = messageBox;
            _translator = translator;
            _aBTestLobbyShopFirstTab = aBTestLobbyShopFirstTab;

            // ChangeWindow reads _binder, so BinderInitialize has to run before the machine first
            // changes window.
            _windowFsm.OnChangeWindow += ChangeWindow;
        }

        public void BinderInitialize(IBinder<ELobbyWindowsLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(ELobbyWindowsLogicUnit.SelectButtonPressed, SelectButtonPressed);
            _binder.AddListenerObject(ELobbyWindowsLogicUnit.CommingSoonPressed, CommingSoonPressed);
        }
        
        public void SelectWindow(ELobbyWindowType windowType)
        {
            SelectButtonPressed(windowType);
        }

        /// <summary>
        /// Runs on every advance of the machine, including advances made elsewhere: either shop
        /// window marks the ShopSkins tab, and any other window marks MainMenu.
        /// </summary>
        private void ChangeWindow(ELobbyWindowType windowType)
        {
            if (windowType == ELobbyWindowType.ShopBank || windowType == ELobbyWindowType.ShopSkins)
            {
                _binder.InvokeEvent(ELobbyWindowsLogicUnit.SelectButton, ELobbyWindowType.ShopSkins);
            }
            else
            {
                _binder.InvokeEvent(ELobbyWindowsLogicUnit.SelectButton, ELobbyWindowType.MainMenu);
            }
        }

        private void SelectButtonPressed(object someObject)
        {
            var windowType = (ELobbyWindowType) someObject;
            // Both shop tabs are redirected to the window the A/B test picks, so pressing ShopBank
            // may open ShopSkins or the reverse.
            if (windowType == ELobbyWindowType.ShopBank || windowType == ELobbyWindowType.ShopSkins)
            {
                windowType = _aBTestLobbyShopFirstTab.WindowToOpen;
            }
            
            // Advance raises OnChangeWindow, so ChangeWindow sends SelectButton first; the send
            // below then repeats it with the pressed value, and the view ends with that one. For
            // example, ShopBank pressed and the test picks ShopSkins: ShopSkins is marked, then
            // ShopBank.
            _windowFsm.Advance(windowType);
            _audioController.AudioController2D.PlayOneSound(ClickSound, 1f);
            _binder.InvokeEvent(ELobbyWindowsLogicUnit.SelectButton, someObject);
        }
        
        private void CommingSoonPressed(object someObject)
        {
            // Advancing already makes ChangeWindow mark MainMenu; the explicit SelectButton that
            // follows sends the same value again.
            _windowFsm.Advance(ELobbyWindowType.MainMenu);
            _binder.InvokeEvent(ELobbyWindowsLogicUnit.SelectButton, ELobbyWindowType.MainMenu);
            _audioController.AudioController2D.PlayOneSound(ClickSound, 1f);
            
            // The caption is translated and then upper-cased; the body text and the OK label are
            // translated from their keys.
            _messageBox.ShowMessage(
                _translator.Get(CommingSoonMessageCaptionKey).ToUpper(),
                _translator.Get(CommingSoonMessageTextKey),
                null,
                _translator.Get("OK"));
        }
        
        public void Show()
        {
            _binder.InvokeEvent(ELobbyWindowsLogicUnit.Open, null);
        }

        public void Close()
        {
            _binder.InvokeEvent(ELobbyWindowsLogicUnit.Close, null);
        }
    }
}
