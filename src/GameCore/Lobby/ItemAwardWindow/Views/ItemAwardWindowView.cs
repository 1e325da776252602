/*
 * Displays the item award popup. It listens for Show and Close on the binder, fills the window for
 * either a skin or a currency reward, and sends its two button clicks back through the binder as
 * ButtonSelectPress and ButtonClosePress. Visibility is switched through the canvas group's alpha
 * and raycast blocking rather than by deactivating the GameObject, so the component stays active
 * and can run its resize coroutine. After new data is set, the window is resized one frame later
 * to fit the content plus a fixed margin.
 */
using Engine.LBV.Interfaces;
using GameCore.Lobby.ItemAwardWindow.Data;
using GameCore.Lobby.ItemAwardWindow.Enums;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace GameCore.Lobby.ItemAwardWindow.Views
{
    //--------------------------------------------------------------------------
    public class ItemAwardWindowView : MonoBehaviour, IView<EItemAwardWindowLogicUnity>
    {
        //----------------------------------------------------------------------
        private const float Margin = 40f;

        //----------------------------------------------------------------------
        [SerializeField] private Text _textTitle;
        [SerializeField] private Text _textButton;
        [SerializeField] private Text _textCaption;
        [SerializeField] private Image _imageSkin;
        [SerializeField] private Image _imageCurrency;
        [SerializeField] private Button _buttonSelect;
        [SerializeField] private Button _buttonClose;
        [SerializeField] private GameObject _gameObjectSkin;
        [SerializeField] private GameObject _gameObjectCurrency;
        [SerializeField] private CanvasGroup _canvasGroup;
        [SerializeField] private RectTransform _rectWindow;
        [SerializeField] private RectTransform _rectContent;

        //----------------------------------------------------------------------
        private IBinder<EItemAwardWindowLogicUnity> _binder;

        //----------------------------------------------------------------------
        public void BinderInitialize(IBinder<EItemAwardWindowLogicUnity> binder)
        {
            // This pairs with the controller, which listens for the button events raised here and
            // raises the Show and Close events handled here.
            _binder = binder;
            _binder.AddListenerObject(EItemAwardWindowLogicUnity.Show, Show);
            _binder.AddListenerObject(EItemAwardWindowLogicUnity.Close, Close);
            // Button payloads are null; the controller's handlers ignore their argument.
            _buttonSelect.onClick.AddListener(() => _binder.InvokeEvent(EItemAwardWindowLogicUnity.ButtonSelectPress, null));
            _buttonClose.onClick.AddListener(() => _binder.InvokeEvent(EItemAwardWindowLogicUnity.ButtonClosePress, null));
        }

        //----------------------------------------------------------------------
        private void Show(object someObject)
        {
            // Alpha 1 with raycasts blocked makes the popup visible and lets it catch clicks;
            // Close sets both back so that the hidden window lets clicks pass through.
            _canvasGroup.alpha = 1f;
            _canvasGroup.blocksRaycasts = true;

            // The payload is expected to be an ItemAwardWindowData; with any other object the cast
            // yields null, and reading ContentType in SetWindowData then throws a
            // NullReferenceException.
            var data = someObject as ItemAwardWindowData;
            SetWindowData(data);
        }

        //----------------------------------------------------------------------
        private void Close(object someObject)
        {
            _canvasGroup.alpha = 0f;
            _canvasGroup.blocksRaycasts = false;
        }

        //----------------------------------------------------------------------
        private void SetWindowData(ItemAwardWindowData data)
        {
            // Exactly one of the skin and currency containers is activated. A content type without
            // a case leaves both containers as the previous popup left them.
            switch (data.ContentType)
            {
                //--------------------------------------------------------------
                case EItemAwardContentType.Currency:
                    SetWindowCurrency(data);
                    break;

                //--------------------------------------------------------------
                case EItemAwardContentType.Skin:
                    SetWindowSkin(data);
                    break;
            }

            _textTitle.text = data.Title;
            _textButton.text = data.ButtonText;
            // A null or empty caption hides the caption text instead of showing an empty line,
            // which happens for every skin reward.
            SetCaption(data.Caption);
            AlignWindow();
        }

        //----------------------------------------------------------------------
        private void SetWindowSkin(ItemAwardWindowData data)
        {
            //------------------------------------------------------------------
            _gameObjectSkin.SetActive(true);
            _gameObjectCurrency.SetActive(false);
            _imageSkin.sprite = data.Sprite;
        }

        //----------------------------------------------------------------------
        private void SetWindowCurrency(ItemAwardWindowData data)
        {
            //------------------------------------------------------------------
            _gameObjectSkin.SetActive(false);
            _gameObjectCurrency.SetActive(true);
            _imageCurrency.sprite = data.Sprite;
        }

        //----------------------------------------------------------------------
        private void SetCaption(string caption)
        {
            if (!string.IsNullOrEmpty(caption))
            {
                _textCaption.text = caption;
                _textCaption.gameObject.SetActive(true);
            }
            else
            {
                _textCaption.gameObject.SetActive(false);
            }
        }

        //----------------------------------------------------------------------
        private void AlignWindow()
        {
            // StartCoroutine needs this GameObject to be active, which holds because Close only
            // hides the window through the canvas group.
            StartCoroutine(AlignWindowInternal());
        }

        //----------------------------------------------------------------------
        private IEnumerator AlignWindowInternal()
        {
            //------------------------------------------------------------------
            yield return null;

            //------------------------------------------------------------------
            Rect rect = _rectContent.rect;
            // The one-frame wait before this lets Unity rebuild the layout with the new texts and
            // sprite, so the content rect is current. For example, content of 300 by 180 gives a
            // window of 340 by 220 with the 40 margin.
            _rectWindow.sizeDelta = new Vector2(rect.width + Margin, rect.height + Margin);
        }

        //----------------------------------------------------------------------
        public void OnDestroy()
        {
            // Disposes the shared binder when the view is destroyed; the null check covers a view
            // that was never initialised.
            _binder?.Dispose();
        }
    }
}
