/*
 * Bank tab view that shows or hides itself by toggling its CanvasGroup and forwards its skins and
 * close buttons to the binder keyed by EShopBankLogicUnit. Product rows are not built here.
 * ShopBankController spawns them and sends each Transform through AttachView, which places it
 * under _iapsParent.
 */
using Engine.LBV.Interfaces;
using General.Shop.Bank.Enums;
using UnityEngine;
using UnityEngine.UI;

namespace General.Shop.Bank.Views
{
    public class ShopBankView : Photon.MonoBehaviour, IView<EShopBankLogicUnit>
    {
        [SerializeField] private CanvasGroup _canvasGroup;

        [SerializeField] private Button _openSkinsButton;
        [SerializeField] private Button _closeBankButton;

        [SerializeField] private Transform _iapsParent;

        private IBinder<EShopBankLogicUnit> _binder;

        public void BinderInitialize(IBinder<EShopBankLogicUnit> binder)
        {
            _binder = binder;

            _binder.AddListenerObject(EShopBankLogicUnit.Open, Open);
            _binder.AddListenerObject(EShopBankLogicUnit.Close, Close);
            _binder.AddListenerObject(EShopBankLogicUnit.AttachView, AttachView);

            _openSkinsButton.onClick.AddListener(() => _binder.InvokeEvent(EShopBankLogicUnit.OpenSkinsButtonPressed, null));
            _closeBankButton.onClick.AddListener(() => _binder.InvokeEvent(EShopBankLogicUnit.CloseButtonPressed, null));
        }

        /// <summary>
        /// SetParent keeps the world pose, so local position, scale and rotation are reset to put
        /// the row on the parent's origin at unit scale. The payload must be a Transform, and
        /// view.transform is that same object.
        /// </summary>
        private void AttachView(object someObject)
        {
            var view = (Transform)someObject;
            view.SetParent(_iapsParent);
            view.transform.localPosition = Vector3.zero;
            view.transform.localScale = Vector3.one;
            view.transform.localRotation = Quaternion.identity;
        }

        public void OnDestroy()
        {
            // No binder means BinderInitialize never ran, so there is nothing to dispose.
            if (_binder == null)
                return;

            _binder.Dispose();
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
    }
}
