/*
 * Unity view for the offerwall info panel that listens on its binder for Show, Hide, SetMessage
 * and SetCurrency and applies them to serialized UI parts. Visibility is switched through the
 * CanvasGroup, so the object stays active while hidden. A click on the offer button goes back
 * through the binder as ButtonOfferPress with a null payload. The view disposes the binder when it
 * is destroyed.
 */
using Engine.LBV.Interfaces;
using General.Offerwall.Common.Enums;
using UnityEngine;
using UnityEngine.UI;

namespace General.Offerwall.Common.Views
{
    public class OfferwallInfoLobbyView : MonoBehaviour, IView<EOfferwallInfoLogicUnit>
    {
        [SerializeField] private CanvasGroup _canvasGroup;
        [SerializeField] private Button _offerButton;
        [SerializeField] private Text _messageText;
        [SerializeField] private Text _currencyText;

        private IBinder<EOfferwallInfoLogicUnit> _binder;

        public void BinderInitialize(IBinder<EOfferwallInfoLogicUnit> binder)
        {
            _binder = binder;

            _binder.AddListenerObject(EOfferwallInfoLogicUnit.Show, Show);
            _binder.AddListenerObject(EOfferwallInfoLogicUnit.Hide, Hide);
            // The payload must be a string. The controller sends the translated message text here.
            _binder.AddListenerObject(EOfferwallInfoLogicUnit.SetMessage, o => _messageText.text = (string)o);
            // ToString turns the controller's integer reward into display text, for example 250
            // becomes "250".
            _binder.AddListenerObject(EOfferwallInfoLogicUnit.SetCurrency, o => _currencyText.text = o.ToString());

            _offerButton.onClick.AddListener(() => _binder.InvokeEvent(EOfferwallInfoLogicUnit.ButtonOfferPress, null));
        }

        private void Show(object someObject)
        {
            _canvasGroup.alpha = 1f;
            _canvasGroup.interactable = true;
            _canvasGroup.blocksRaycasts = true;
        }

        private void Hide(object someObject)
        {
            // Alpha 0 alone would leave the panel clickable, so interactable and raycast blocking
            // are turned off as well.
            _canvasGroup.alpha = 0f;
            _canvasGroup.interactable = false;
            _canvasGroup.blocksRaycasts = false;
        }

        public void OnDestroy()
        {
            // The view owns the binder's disposal; the null check covers destruction before
            // BinderInitialize.
            _binder?.Dispose();
        }
    }
}
