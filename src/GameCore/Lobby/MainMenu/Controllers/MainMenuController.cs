/*
 * Main menu logic. It turns battle and bank presses from the view into a click sound, an analytics
 * event for battle only, and the callbacks registered per button through SubscribeButtons. Show,
 * Close and SetBattleButtonInteractable push events back to the view through the binder, so
 * BinderInitialize must run before any of them.
 */
using General.AnalyticsEvents.Enums;
using General.AnalyticsEvents.Interfaces;
using Engine.Extensions.AudioController.Interfaces;
using General.EventSubscriber.Controllers;
using General.EventSubscriber.Interfaces;
using Engine.LBV.Interfaces;
using GameCore.Lobby.MainMenu.Enums;
using GameCore.Lobby.MainMenu.Interfaces;

namespace GameCore.Lobby.MainMenu.Controllers
{
    public class MainMenuController : IMainMenuController
    {
        private readonly IAudioController _audioController;
        private readonly IAnalyticsEvents _analyticsEvents;

        private readonly IEventSubscriber<EMainMenuButton> _subscriber;

        private const string ClickSound = "click";

        private IBinder<EMainMenuLogicUnit> _binder;

        public MainMenuController(IAudioController audioController, IAnalyticsEvents analyticsEvents)
        {
            _audioController = audioController;
            _analyticsEvents = analyticsEvents;

            // Owned by this controller; callbacks added through SubscribeButtons stay registered
            // until Dispose clears them all.
            _subscriber = new EventSubscriber<EMainMenuButton>();
        }

        public void BinderInitialize(IBinder<EMainMenuLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(EMainMenuLogicUnit.BattleButtonPressed, BattleButtonPressed);
            _binder.AddListenerObject(EMainMenuLogicUnit.BankShowPressed, BankShowPressed);
        }
        
        /// <summary>
        /// Order is sound, then analytics, then subscribed callbacks, so the analytics event is
        /// sent before any subscriber runs.
        /// </summary>
        private void BattleButtonPressed(object someObject)
        {
            _audioController.AudioController2D.PlayOneSound(ClickSound, 1f);
            _analyticsEvents.SendEventUiButton(EUiButton.StartBattle);
            _subscriber.Invoke(EMainMenuButton.StartGame);
        }

        /// <summary>
        /// Bank sends no analytics event, only the sound and the Bank callbacks.
        /// </summary>
        private void BankShowPressed(object someObject)
        {
            _audioController.AudioController2D.PlayOneSound(ClickSound, 1f);
            _subscriber.Invoke(EMainMenuButton.Bank);
        }

        public void SetBattleButtonInteractable(bool state)
        {
            // The bool is boxed here and unboxed by the view's handler, which sets the battle
            // button's interactable flag.
            _binder.InvokeEvent(EMainMenuLogicUnit.SetBattleButtonState, state);
        }
        
        public void SubscribeButtons(EMainMenuButton buttonType, System.Action callback)
        {
            _subscriber.Subscribe(buttonType, callback);
        }

        public void Show()
        {
            _binder.InvokeEvent(EMainMenuLogicUnit.ShowWindow, null);
        }

        public void Close()
        {
            _binder.InvokeEvent(EMainMenuLogicUnit.CloseWindow, null);
        }

        public void Dispose()
        {
            // Only subscriber callbacks are removed; the binder listeners registered in
            // BinderInitialize stay.
            _subscriber.UnSubscribeAll();
        }
    }
}
