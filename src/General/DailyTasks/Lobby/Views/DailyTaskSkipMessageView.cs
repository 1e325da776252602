/*
 * Unity view for the skip dialog. It listens for Show and Close events from the binder and reports
 * Apply and Cancel clicks back through the same binder, where DailyTaskSkipMessageController
 * consumes them. Hiding uses the CanvasGroup instead of deactivating the object, so the view stays
 * active while invisible.
 */
using Engine.LBV.Interfaces;
using General.DailyTasks.Lobby.Data;
using General.DailyTasks.Lobby.Enums;
using UnityEngine;
using UnityEngine.UI;

namespace General.DailyTasks.Lobby.Views
{
    public class DailyTaskSkipMessageView : MonoBehaviour, IView<EDailyTaskSkipMessageLogicUnit>
    {
        [SerializeField]
        private Button _buttonApply;
        [SerializeField]
        private Button _buttonCancel;
        [SerializeField]
        private Text _textMessageTitle;
        [SerializeField]
        private Text _textComplitedMessage;
        [SerializeField]
        private Text _textComplitedPrice;
        [SerializeField]
        private Text _textSkipPrice;
        [SerializeField]
        private Text _textSkipMessage;
        [SerializeField]
        private Image _imageCurrencySkip;
        [SerializeField]
        private Image _imageCurrencyComplited;
        [SerializeField]
        private GameObject _gameObjectSkip;
        [SerializeField]
        private CanvasGroup _canvasGroup;

        private IBinder<EDailyTaskSkipMessageLogicUnit> _binder;

        /// <summary>
        /// Must be called once, since a second call would add each click forwarder again.
        /// </summary>
        public void BinderInitialize(IBinder<EDailyTaskSkipMessageLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(EDailyTaskSkipMessageLogicUnit.Show, Show);
            _binder.AddListenerObject(EDailyTaskSkipMessageLogicUnit.Close, Close);

            _buttonApply.onClick.AddListener(() =>
            {
                _binder.InvokeEvent(EDailyTaskSkipMessageLogicUnit.ButtonApplyPress);
            });

            _buttonCancel.onClick.AddListener(() =>
            {
                _binder.InvokeEvent(EDailyTaskSkipMessageLogicUnit.ButtonCancelPress);
            });
        }

        /// <summary>
        /// The payload must be a DailyTaskSkipMessageWindowData. The as cast turns anything else
        /// into null, which SetWindowData cannot read.
        /// </summary>
        private void Show(object someObject)
        {
            // Full alpha together with blocksRaycasts makes the dialog visible and lets it receive
            // clicks.
            _canvasGroup.alpha = 1;
            _canvasGroup.blocksRaycasts = true;
            SetWindowData(someObject as DailyTaskSkipMessageWindowData);
        }

        private void Close(object someObject)
        {
            // Zero alpha without raycast blocking hides the dialog and lets clicks pass through
            // it.
            _canvasGroup.alpha = 0;
            _canvasGroup.blocksRaycasts = false;
        }

        private void SetWindowData(DailyTaskSkipMessageWindowData windowData)
        {
            _textMessageTitle.text = windowData.Message;
            _textSkipMessage.text = windowData.MessageSkip;
            _textComplitedMessage.text = windowData.MessageComplited;
            _textSkipPrice.text = PriceToString(windowData.PriceSkip);
            _textComplitedPrice.text = PriceToString(windowData.PriceComplited);
            _imageCurrencySkip.sprite = windowData.SpriteSkipIcon;
            _imageCurrencyComplited.sprite = windowData.SpriteComplitedIcon;

            // Apply stays clickable only when the controller found the skip affordable or the ad
            // ready.
            _buttonApply.interactable = windowData.ButtonApplyEnable;
            // Hides the skip price block for ad skips.
            _gameObjectSkip.SetActive(windowData.IsShowSkipPrice);
        }

        private string PriceToString(int price)
        {
            return price.ToString("# ##0");
        }

        /// <summary>
        /// Disposes the binder only if BinderInitialize ran.
        /// </summary>
        public void OnDestroy()
        {
            _binder?.Dispose();
        }
    }
}
