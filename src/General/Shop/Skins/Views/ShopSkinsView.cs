/*
 * Unity view for the skin shop window. It reacts to binder events that open and close it through
 * its CanvasGroup, that attach entry views under a list parent and that show or hide the
 * restore-purchases button. Presses on its three buttons go back through the binder with null
 * payloads. The view disposes the binder on destroy.
 */
using Engine.LBV.Interfaces;
using General.Shop.Skins.Enums;
using UnityEngine;
using UnityEngine.UI;

namespace General.Shop.Skins.Views
{
    public class ShopSkinsView : MonoBehaviour, IView<EShopSkinsLogicUnit>
    {
        [SerializeField] private CanvasGroup _canvasGroup;

        [SerializeField] private Transform _skinsParent;

        [SerializeField] private Button _openBankButton;
        [SerializeField] private Button _closeButton;
        [SerializeField] private Button _restorePurchasesButton;

        private IBinder<EShopSkinsLogicUnit> _binder;

        public void BinderInitialize(IBinder<EShopSkinsLogicUnit> binder)
        {
            _binder = binder;

            _binder.AddListenerObject(EShopSkinsLogicUnit.Open, Open);
            _binder.AddListenerObject(EShopSkinsLogicUnit.Close, Close);
            // Entry views are created elsewhere; this view only places them under its list parent.
            _binder.AddListenerObject(EShopSkinsLogicUnit.AttachSkinView, AttachSkinView);
            _binder.AddListenerObject(EShopSkinsLogicUnit.RestoreButtonEnable, RestoreButtonEnable);

            _openBankButton.onClick.AddListener(() => _binder.InvokeEvent(EShopSkinsLogicUnit.OpenBankButtonPressed, null));
            _closeButton.onClick.AddListener(() => _binder.InvokeEvent(EShopSkinsLogicUnit.CloseButtonPressed, null));
            _restorePurchasesButton.onClick.AddListener(() => _binder.InvokeEvent(EShopSkinsLogicUnit.RestorePurchasesPressed, null));
        }

        private void Open(object someObject)
        {
            _canvasGroup.alpha = 1f;
            _canvasGroup.interactable = true;
            _canvasGroup.blocksRaycasts = true;
        }

        private void Close(object someObject)
        {
            _canvasGroup.alpha = 0f;
            _canvasGroup.interactable = false;
            _canvasGroup.blocksRaycasts = false;
        }

        /// <summary>
        /// The payload must be a Transform, and any other type throws InvalidCastException.
        /// </summary>
        private void AttachSkinView(object someObject)
        {
            var view = (Transform)someObject;
            // SetParent keeps the world position by default. The local position, scale and
            // rotation are therefore reset so the entry fits the parent's layout.
            view.SetParent(_skinsParent);
            view.localPosition = Vector3.zero;
            view.localScale = Vector3.one;
            view.localRotation = Quaternion.identity;
        }

        private void RestoreButtonEnable(object someObject)
        {
            // The payload must be a bool. This hides the whole button object, not just its
            // interaction.
            _restorePurchasesButton.gameObject.SetActive((bool)someObject);
        }

        public void OnDestroy()
        {
            // Null when the view is destroyed before BinderInitialize.
            _binder?.Dispose();
        }
    }
}
