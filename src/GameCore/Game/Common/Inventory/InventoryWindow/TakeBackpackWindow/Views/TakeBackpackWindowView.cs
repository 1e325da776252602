/*
 * Presents the take-backpack window. It answers binder events from the controller by showing,
 * hiding, parenting rows and resizing, and it turns Take and Close button clicks into binder
 * events. Its height tracks the number of rows, from one row up to three and a half.
 */
using UnityEngine;
using UnityEngine.UI;
using Engine.LBV.Interfaces;
using GameCore.Game.Common.Inventory.InventoryWindow.TakeBackpackWindow.Enums;

namespace GameCore.Game.Common.Inventory.InventoryWindow.TakeBackpackWindow.Views {
    public class TakeBackpackWindowView : MonoBehaviour, IView<ETakeBackpackWindowLogicUnit> {
        private const float PrefabRowsDisplayingCount = 3.5f;

        [SerializeField] private RectTransform _window;
        [SerializeField] private RectTransform _content;
        [SerializeField] private RectTransform _viewport;
        [SerializeField] private RectTransform _rowPrefab;
        [SerializeField] private Button _takeButton;
        [SerializeField] private Button _closeButton;
        private IBinder<ETakeBackpackWindowLogicUnit> _binder;

        private float _rowHeight;
        private float _maxHeight;


        private void Awake() {
            // Row height adds a 5% margin over the prefab's height; for example, a 100-unit prefab
            // gives 105 per row and a 367.5 maximum.
            _rowHeight = _rowPrefab.sizeDelta.y * 1.05f;
            _maxHeight = _rowHeight * PrefabRowsDisplayingCount;
        }

        public void BinderInitialize(IBinder<ETakeBackpackWindowLogicUnit> binder) {
            _binder = binder;

            _binder.AddListenerObject(ETakeBackpackWindowLogicUnit.Show, Show);
            _binder.AddListenerObject(ETakeBackpackWindowLogicUnit.Hide, Hide);
            _binder.AddListenerObject(ETakeBackpackWindowLogicUnit.AttachObject, AttachObject);
            _binder.AddListenerObject(ETakeBackpackWindowLogicUnit.UpdateViewportSize, UpdateViewportSize);
            // Clicks carry a null payload, which the controller's handlers ignore.
            _takeButton.onClick.AddListener(() => _binder.InvokeEvent(ETakeBackpackWindowLogicUnit.TakeButtonPress, null));
            _closeButton.onClick.AddListener(() => _binder.InvokeEvent(ETakeBackpackWindowLogicUnit.CloseButtonPress, null));
        }

        /// <summary>
        /// SetParent keeps the world transform by default, which can change localScale, so the
        /// scale is reset to one afterwards.
        /// </summary>
        private void AttachObject(object someObject) {
            var item = (TakeBackpackItemView)someObject;
            item.transform.SetParent(_content.transform);
            item.transform.localScale = Vector3.one;
        }

        /// <summary>
        /// Height is the row height times the child count, clamped to at least one row and at most
        /// the maximum. With 105-unit rows, 0 children give 105, 2 give 210 and 5 give 367.5. The
        /// window takes the viewport's width and the same height.
        /// </summary>
        private void UpdateViewportSize(object someObject) {
            _viewport.sizeDelta = new Vector2(_viewport.sizeDelta.x,
                Mathf.Clamp(_rowHeight * _content.transform.childCount, _rowHeight, _maxHeight));
            _window.sizeDelta = new Vector2(_viewport.sizeDelta.x,
                Mathf.Clamp(_rowHeight * _content.transform.childCount, _rowHeight, _maxHeight));
        }

        private void Show(object someObject) {
            _window.gameObject.SetActive(true);
        }

        private void Hide(object someObject) {
            _window.gameObject.SetActive(false);
        }

        /// <summary>
        /// Disposes the binder only if BinderInitialize ran.
        /// </summary>
        public void OnDestroy() {
            _binder?.Dispose();
        }
    }
}
