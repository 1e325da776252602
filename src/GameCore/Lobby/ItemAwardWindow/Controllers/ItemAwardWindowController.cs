/*
 * Drives the item award popup. It builds an ItemAwardWindowData for either a skin or a currency
 * reward, sends it to the view through the binder's Show event, and keeps the caller's onClosed
 * callback until the view reports a button press. Select reports true and close reports false, and
 * the callback is called at most once per shown window. BinderInitialize must run before any Show
 * or Close call, because those calls use the binder it stores.
 */
using General.Enums;
using GameCore.Lobby.ItemAwardWindow.Enums;
using GameCore.Lobby.ItemAwardWindow.Data;
using UnityEngine;
using Engine.LBV.Interfaces;
using GameCore.Lobby.ItemAwardWindow.Interfaces;
using System;
using GameCore.Lobby.IconsDataProvider.Interfaces;
using Engine.PluginWrappers.Localization.Interfaces;

namespace GameCore.Lobby.ItemAwardWindow.Controllers
{
    //--------------------------------------------------------------------------
    public class ItemAwardWindowController : IItemAwardWindowController, IDisposable, ILogic<EItemAwardWindowLogicUnity>
    {
        //----------------------------------------------------------------------
        private readonly IIconsDataProvider _iconProvider;
        private readonly ITranslator _translator;

        //----------------------------------------------------------------------
        private Action<bool> _onClosed;

        //----------------------------------------------------------------------
        private IBinder<EItemAwardWindowLogicUnity> _binder;

        //----------------------------------------------------------------------
        public ItemAwardWindowController(IIconsDataProvider iconProvider, ITranslator translator)
        {
            //------------------------------------------------------------------
            _iconProvider = iconProvider;
            _translator = translator;
        }

        //----------------------------------------------------------------------
        public void BinderInitialize(IBinder<EItemAwardWindowLogicUnity> binder)
        {
            // Subscribes to the view's two button events; before this call the binder is null, so
            // ShowSkin, ShowCurrency and Close cannot be used yet.
            _binder = binder;
            _binder.AddListenerObject(EItemAwardWindowLogicUnity.ButtonSelectPress, ButtonSelectPress);
            _binder.AddListenerObject(EItemAwardWindowLogicUnity.ButtonClosePress, ButtonClosePress);
        }

        //----------------------------------------------------------------------
        public void ShowSkin(Sprite sprite, string title, Action<bool> onClosed)
        {
            //------------------------------------------------------------------
            _onClosed = onClosed;

            // Skin rewards carry an empty caption, which the view treats as having no caption, so
            // it hides the caption text.
            ItemAwardWindowData data = new ItemAwardWindowData
            {
                ContentType = EItemAwardContentType.Skin,
                Sprite = sprite,
                Title = title,
                Caption = string.Empty,
                ButtonText = _translator.Get("SELECT")
            };

            // Each Show replaces the stored callback, so a callback from an earlier window that
            // was never answered is dropped without being called.
            _binder.InvokeEvent(EItemAwardWindowLogicUnity.Show, data);
        }

        //----------------------------------------------------------------------
        public void ShowCurrency(ECurrencyType currencyType, string title, string caption, Action<bool> onClosed)
        {
            //------------------------------------------------------------------
            _onClosed = onClosed;

            // Currency rewards use the large icon variant from the icon provider, which caches the
            // sprite after its first load.
            ItemAwardWindowData data = new ItemAwardWindowData
            {
                ContentType = EItemAwardContentType.Currency,
                Sprite = _iconProvider.GetCurrencyBigSprite(currencyType),
                Title = title,
                Caption = caption,
                ButtonText = _translator.Get("TAKE")
            };

            _binder.InvokeEvent(EItemAwardWindowLogicUnity.Show, data);
        }

        //----------------------------------------------------------------------
        public void Close()
        {
            //------------------------------------------------------------------
            _binder.InvokeEvent(EItemAwardWindowLogicUnity.Close, null);
        }

        //----------------------------------------------------------------------
        private void ButtonSelectPress(object someObject)
        {
            // Clearing the callback after invoking it means repeated presses call it at most once,
            // and the null-conditional call makes a press with no pending callback do nothing.
            _onClosed?.Invoke(true);
            _onClosed = null;
        }

        //----------------------------------------------------------------------
        private void ButtonClosePress(object someObject)
        {
            _onClosed?.Invoke(false);
            _onClosed = null;
        }

        //----------------------------------------------------------------------
        public void Dispose()
        {
            // Once the callback is dropped, a button press after disposal reaches no caller.
            _onClosed = null;
        }
    }
}
