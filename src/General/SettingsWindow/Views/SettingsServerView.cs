/*
 * Server settings panel that talks to its logic only through a binder keyed by
 * ESettingsServerLogicUnit. Button clicks go out as OpenButtonPressed, BackButtonPressed and
 * CloseButtonPressed with a null payload. Incoming Open and Close toggle the CanvasGroup, and
 * AttachRegionRow takes a row view built elsewhere and places it in the region list. A region
 * choice flows back as a SelectRegion event carrying that row's Region.
 */
using Engine.LBV.Interfaces;
using General.SettingsWindow.Enums;
using UnityEngine;
using UnityEngine.UI;

namespace General.SettingsWindow.Views
{
    public class SettingsServerView : MonoBehaviour, IView<ESettingsServerLogicUnit>
    {
        [SerializeField] private CanvasGroup _canvasGroup;
        [SerializeField] private Button _openButton;
        [SerializeField] private Button _backButton;
        [SerializeField] private Button _closeButton;
        [SerializeField] private Transform _regionsListParent;

        private IBinder<ESettingsServerLogicUnit> _binder;

        public void BinderInitialize(IBinder<ESettingsServerLogicUnit> binder)
        {
            _binder = binder;

            _openButton.onClick.AddListener(() => _binder.InvokeEvent(ESettingsServerLogicUnit.OpenButtonPressed, null));
            _backButton.onClick.AddListener(() => _binder.InvokeEvent(ESettingsServerLogicUnit.BackButtonPressed, null));
            _closeButton.onClick.AddListener(() => _binder.InvokeEvent(ESettingsServerLogicUnit.CloseButtonPressed, null));

            _binder.AddListenerObject(ESettingsServerLogicUnit.Open, Open);
            _binder.AddListenerObject(ESettingsServerLogicUnit.Close, Close);
            _binder.AddListenerObject(ESettingsServerLogicUnit.AttachRegionRow, AttachRegionRow);
        }

        /// <summary>
        /// The payload must be a SelectRegionRowView. SetParent keeps the world transform, so local
        /// scale is reset to 1 to undo any scaling from the new parent. The select callback
        /// captures the row and reads its Region only when it is clicked.
        /// </summary>
        private void AttachRegionRow(object someObject)
        {
            SelectRegionRowView rowView = (SelectRegionRowView)someObject;

            rowView.transform.SetParent(_regionsListParent);
            rowView.transform.localScale = Vector3.one;
            rowView.SetSelectCallback(() =>
            {
                _binder.InvokeEvent(ESettingsServerLogicUnit.SelectRegion, rowView.Region);
            });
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

        public void OnDestroy()
        {
            if (_binder == null)
                return;

            _binder.Dispose();
        }
    }
}
