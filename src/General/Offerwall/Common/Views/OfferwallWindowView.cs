/*
 * Unity view for the offerwall window. On Show it sets the message text from the binder payload
 * and makes the CanvasGroup visible and clickable. On Close it hides the CanvasGroup and makes it
 * non-interactive. The select and close buttons raise ButtonSelectPress and ButtonClosePress with
 * null payloads, which the window controller turns into a true or false result. The binder is
 * disposed when the view is destroyed.
 */
using Engine.LBV.Interfaces;
using General.Offerwall.Common.Enums;
using UnityEngine;
using UnityEngine.UI;

namespace General.Offerwall.Common.Views
{
    public class OfferwallWindowView : MonoBehaviour, IView<EOfferwallWindowLogicUnit>
    {
        [SerializeField] private CanvasGroup _canvasGroup;
        [SerializeField] private Text _messageText;
        [SerializeField] private Button _selectButton;
        [SerializeField] private Button _closeButton;

        private IBinder<EOfferwallWindowLogicUnit> _binder;

        public void BinderInitialize(IBinder<EOfferwallWindowLogicUnit> binder)
        {
            _binder = binder;

            _binder.AddListenerObject(EOfferwallWindowLogicUnit.Show, Show);
            _binder.AddListenerObject(EOfferwallWindowLogicUnit.Close, Close);

            _selectButton.onClick.AddListener(() => _binder.InvokeEvent(EOfferwallWindowLogicUnit.ButtonSelectPress, null));
            _closeButton.onClick.AddListener(() => _binder.InvokeEvent(EOfferwallWindowLogicUnit.ButtonClosePress, null));
        }

        private void Show(object someObject)
        {
            // The Show payload must be a string; the controller passes the translated offer
            // message.
            _messageText.text = (string)someObject;
            _canvasGroup.alpha = 1f;
            _canvasGroup.interactable = true;
            _canvasGroup.blocksRaycasts = true;
        }

        private void Close(object someObject)
        {
            // The message text is left as it is; the next Show overwrites it.
            _canvasGroup.alpha = 0f;
            _canvasGroup.interactable = false;
            _canvasGroup.blocksRaycasts = false;
        }

        public void OnDestroy()
        {
            _binder?.Dispose();
        }
    }
}
