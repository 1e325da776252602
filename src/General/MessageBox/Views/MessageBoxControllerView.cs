/*
 * Unity view side of the message box. Binder events control visibility, texts and the action
 * button, and the two buttons send press events back through the binder to the controller.
 * Visibility is switched with a CanvasGroup instead of by deactivating the object.
 */
using Engine.LBV.Interfaces;
using General.MessageBox.Data;
using General.MessageBox.Enums;
using UnityEngine;
using UnityEngine.UI;

namespace General.MessageBox.Views
{
    public class MessageBoxControllerView : MonoBehaviour, IView<EMessageBoxLogicUnit>
    {
        [SerializeField] private CanvasGroup _canvasGroup;

        [SerializeField] private Text _captionText;
        [SerializeField] private Text _messageText;
        [SerializeField] private Text _actionButtonText;
        [SerializeField] private Text _cancelButtonText;

        [SerializeField] private Button _actionButton;
        [SerializeField] private Button _cancelButton;

        private IBinder<EMessageBoxLogicUnit> _binder;

        public void BinderInitialize(IBinder<EMessageBoxLogicUnit> binder)
        {
            _binder = binder;

            _binder.AddListenerObject(EMessageBoxLogicUnit.Show, Show);
            _binder.AddListenerObject(EMessageBoxLogicUnit.Hide, Hide);
            _binder.AddListenerObject(EMessageBoxLogicUnit.SetMessageData, SetMessageData);
            _binder.AddListenerObject(EMessageBoxLogicUnit.SetRequestMessageData, SetRequestMessageData);
            _binder.AddListenerObject(EMessageBoxLogicUnit.SetActionButtonState, SetActionButtonState);

            // Both press events carry null, because the controller ignores the argument.
            _actionButton.onClick.AddListener(() => _binder.InvokeEvent(EMessageBoxLogicUnit.ActionButtonPressed, null));
            _cancelButton.onClick.AddListener(() => _binder.InvokeEvent(EMessageBoxLogicUnit.CancelButtonPressed, null));
        }

        /// <summary>
        /// Opacity, input and raycast blocking are turned on together, so a shown box also blocks
        /// clicks on whatever is behind it.
        /// </summary>
        private void Show(object someObject)
        {
            _canvasGroup.alpha = 1f;
            _canvasGroup.interactable = true;
            _canvasGroup.blocksRaycasts = true;
        }

        private void Hide(object someObject)
        {
            // A hidden box stays active but is transparent and lets clicks pass through.
            _canvasGroup.alpha = 0f;
            _canvasGroup.interactable = false;
            _canvasGroup.blocksRaycasts = false;
        }

        private void SetMessageData(object someObject)
        {
            // This cast throws if anything other than MessageBoxData arrives with SetMessageData.
            var data = (MessageBoxData)someObject;
            _captionText.text = data.Caption;
            _messageText.text = data.Message;
            _cancelButtonText.text = data.CancelButtonText;
        }

        private void SetRequestMessageData(object someObject)
        {
            // Reuses the shared text setup, then fills the action button label, which plain
            // messages leave unchanged.
            SetMessageData(someObject);
            _actionButtonText.text = ((MessageBoxData)someObject).ActionButtonText;
        }

        private void SetActionButtonState(object someObject)
        {
            // Expects a boxed bool and switches the whole button object on or off.
            _actionButton.gameObject.SetActive((bool)someObject);
        }

        public void OnDestroy()
        {
            _binder?.Dispose();
        }
    }
}
