/*
 * Panel for the view-filter settings, wired only through a binder keyed by
 * ESettingsViewFilterLogicUnit. Its open, close and back buttons send OnOpenButtonPress,
 * OnCloseButtonPress and OnBackButtonPress with no payload. Incoming Open and Close show or hide
 * the panel by toggling the CanvasGroup alpha, interactivity and raycast blocking. AttachView
 * receives a row's Transform and parents it under _parent.
 */
using Engine.LBV.Interfaces;
using General.SettingsWindow.Enums;
using UnityEngine;
using UnityEngine.UI;

namespace General.SettingsWindow.Views
{
    public class SettingsViewFilterView : MonoBehaviour, IView<ESettingsViewFilterLogicUnit>
    {
        [SerializeField] private CanvasGroup _canvasGroup;

        [SerializeField] private Transform _parent;

        [SerializeField] private Button _openButton;
        [SerializeField] private Button _backButton;
        [SerializeField] private Button _closeButton;

        private IBinder<ESettingsViewFilterLogicUnit> _binder;

        public void BinderInitialize(IBinder<ESettingsViewFilterLogicUnit> binder)
        {
            _binder = binder;

            _binder.AddListenerObject(ESettingsViewFilterLogicUnit.Open, Open);
            _binder.AddListenerObject(ESettingsViewFilterLogicUnit.Close, Close);
            _binder.AddListenerObject(ESettingsViewFilterLogicUnit.AttachView, AttachView);

            _openButton.onClick.AddListener(() => _binder.InvokeEvent(ESettingsViewFilterLogicUnit.OnOpenButtonPress, null));
            _closeButton.onClick.AddListener(() => _binder.InvokeEvent(ESettingsViewFilterLogicUnit.OnCloseButtonPress, null));
            _backButton.onClick.AddListener(() => _binder.InvokeEvent(ESettingsViewFilterLogicUnit.OnBackButtonPress, null));
        }

        private void Open(object someObject)
        {
            _canvasGroup.interactable = true;
            _canvasGroup.blocksRaycasts = true;
            _canvasGroup.alpha = 1f;
        }

        private void Close(object someObject)
        {
            _canvasGroup.interactable = false;
            _canvasGroup.blocksRaycasts = false;
            _canvasGroup.alpha = 0f;
        }

        /// <summary>
        /// Unlike the server panel, this payload is a bare Transform, not a row component.
        /// SetParent keeps world scale, so localScale is reset to 1 to keep the row at its prefab
        /// size.
        /// </summary>
        private void AttachView(object someObject)
        {
            Transform rowTransform = (Transform)someObject;

            rowTransform.SetParent(_parent);
            rowTransform.localScale = Vector3.one;
        }

        public void OnDestroy()
        {
            // Skips disposal when BinderInitialize was never called.
            if (_binder == null)
                return;

            _binder.Dispose();
        }
    }
}
