/*
 * Drives a small offerwall info panel through a binder keyed by EOfferwallInfoLogicUnit.
 * ShowButton or HideButton stores the current offer, and SetIsShowOfferwall stores a visibility
 * flag. Both then call Refresh, which sends Hide, or SetMessage, SetCurrency and Show, to whatever
 * listens on the binder. A press event coming back from the binder is forwarded to the callback
 * set through SetOnOfferwallButtonPress. The translator's language event keeps the message text
 * current until Dispose unsubscribes it.
 */
using System;
using Engine.LBV.Interfaces;
using Engine.PluginWrappers.Localization.Interfaces;
using General.Offerwall.Common.Enums;
using General.Offerwall.Common.Interfaces;
using General.Offerwall.Storage.Data;

namespace General.Offerwall.Common.Controllers
{
    public class OfferwallInfoControllerLobby : IOfferwallInfoController
    {
        private readonly ITranslator _translator;

        private IBinder<EOfferwallInfoLogicUnit> _binder;
        private Action _onButtonPress;
        private OfferItemData _offer;
        /// <summary>
        /// Must be true, and an offer must be set, for Refresh to show the panel; the public
        /// constructor passes true.
        /// </summary>
        private bool _isShowOfferwall;

        public OfferwallInfoControllerLobby(ITranslator translator) : this(translator, true)
        {
        }

        protected OfferwallInfoControllerLobby(ITranslator translator, bool isShowOfferwall)
        {
            _isShowOfferwall = isShowOfferwall;
            _translator = translator;
            // Subscribed for the object's lifetime; Dispose must run to remove this handler from
            // the translator.
            _translator.OnLanguageChange += OnLanguageChange;
        }

        public void BinderInitialize(IBinder<EOfferwallInfoLogicUnit> binder)
        {
            _binder = binder;
            // The callback is read when the press arrives, so SetOnOfferwallButtonPress may be
            // called before or after this.
            _binder.AddListenerObject(EOfferwallInfoLogicUnit.ButtonOfferPress, o => _onButtonPress?.Invoke());
        }

        public void SetOnOfferwallButtonPress(Action onButtonPress)
        {
            _onButtonPress = onButtonPress;
        }

        public void SetIsShowOfferwall(bool state)
        {
            _isShowOfferwall = state;
            Refresh();
        }

        public void ShowButton(OfferItemData offer)
        {
            _offer = offer;
            Refresh();
        }

        public void HideButton()
        {
            _offer = null;
            Refresh();
        }

        public void Dispose()
        {
            _translator.OnLanguageChange -= OnLanguageChange;
            _onButtonPress = null;
        }

        /// <summary>
        /// Before BinderInitialize this returns without sending anything, so earlier calls only
        /// store the state. Nothing reaches the view until a later ShowButton, HideButton or
        /// SetIsShowOfferwall.
        /// </summary>
        private void Refresh()
        {
            if (_binder == null)
                return;

            // Either condition hides the panel. For example, after ShowButton(offer) followed by
            // SetIsShowOfferwall(false), Hide is sent while the offer stays stored.
            if (_offer == null || !_isShowOfferwall)
            {
                _binder.InvokeEvent(EOfferwallInfoLogicUnit.Hide);
                return;
            }

            // The message is sent before Show, so the panel becomes visible with its text already
            // set.
            _binder.InvokeEvent(EOfferwallInfoLogicUnit.SetMessage, _translator.Get(_offer.MessageKey));
            _binder.InvokeEvent(EOfferwallInfoLogicUnit.SetCurrency, _offer.RewardValue);
            _binder.InvokeEvent(EOfferwallInfoLogicUnit.Show);
        }

        /// <summary>
        /// Only the message is re-sent. It goes out even while the panel is hidden by the show
        /// flag, because this handler does not check that flag.
        /// </summary>
        private void OnLanguageChange()
        {
            if (_offer != null && _binder != null)
                _binder.InvokeEvent(EOfferwallInfoLogicUnit.SetMessage, _translator.Get(_offer.MessageKey));
        }
    }
}
