/*
 * Controls a modal offerwall window through a binder keyed by EOfferwallWindowLogicUnit. Show
 * sends the translated offer message and remembers a close callback. The select and close button
 * events from the binder both route through CloseWithResult, which hides the window and reports
 * true or false to that callback. BinderInitialize must run before Show or Close, because those
 * two methods use the binder without a null check.
 */
using System;
using Engine.LBV.Interfaces;
using Engine.PluginWrappers.Localization.Interfaces;
using General.Offerwall.Common.Enums;
using General.Offerwall.Common.Interfaces;
using General.Offerwall.Storage.Data;

namespace General.Offerwall.Common.Controllers
{
    public class OfferwallWindowController : IOfferwallWindowController
    {
        private readonly ITranslator _translator;

        private IBinder<EOfferwallWindowLogicUnit> _binder;
        private Action<bool> _onWindowClose;

        public OfferwallWindowController(ITranslator translator)
        {
            _translator = translator;
        }

        public void BinderInitialize(IBinder<EOfferwallWindowLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(EOfferwallWindowLogicUnit.ButtonSelectPress, o => CloseWithResult(true));
            _binder.AddListenerObject(EOfferwallWindowLogicUnit.ButtonClosePress, o => CloseWithResult(false));
        }

        public void Show(OfferItemData offerItem, Action<bool> onWindowClose)
        {
            _onWindowClose = onWindowClose;
            // A second Show before closing replaces the earlier callback, so only the latest
            // caller is notified.
            _binder.InvokeEvent(EOfferwallWindowLogicUnit.Show, _translator.Get(offerItem.MessageKey));
        }

        public void Close()
        {
            // Closing from code drops the callback, so callers that close the window this way get
            // no result.
            _onWindowClose = null;
            _binder.InvokeEvent(EOfferwallWindowLogicUnit.Close);
        }

        public void Dispose()
        {
            _onWindowClose = null;
        }

        private void CloseWithResult(bool isSelected)
        {
            // The callback is copied first because Close clears the field. It runs after the
            // window is closed, so it can call Show again without its new callback being erased.
            var onWindowClose = _onWindowClose;
            Close();
            onWindowClose?.Invoke(isSelected);
        }
    }
}
