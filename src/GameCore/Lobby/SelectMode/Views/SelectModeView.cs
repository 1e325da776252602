/*
 * Displays the game-mode selection panel and reports button presses as binder events. Show and
 * Close fade the canvas group in and out, and Update advances the fade each frame. Three handlers
 * toggle each mode's area object from a boolean payload. Choosing any mode disables all three mode
 * buttons, so only one choice goes out per panel. Both close buttons send the same event.
 */
using GameCore.Lobby.SelectMode.Enums;
using UnityEngine;
using UnityEngine.UI;
using Engine.LBV.Interfaces;
using Unity.Components;

namespace GameCore.Lobby.SelectMode.Views
{
    public class SelectModeView : MonoBehaviour, IView<ESelectModeLogicUnit>
    {
        [SerializeField] private CanvasGroup _canvasGroup;
        [SerializeField] private Button _survivalButton;
        [SerializeField] private Button _deathmatchButton;
        [SerializeField] private Button _polygonButton;
        [SerializeField] private Button _closeButton;
        /// <summary>
        /// Second close control, often a background area, that sends the same CloseButtonPress as
        /// the close button.
        /// </summary>
        [SerializeField] private Button _closeAreaButton;
        [SerializeField] private GameObject _polygonModeAreaObject;
        [SerializeField] private GameObject _survivalModeAreaObject;
        [SerializeField] private GameObject _deathmatchModeAreaObject;

        private CanvasGroupFader _canvasGroupFader;

        private IBinder<ESelectModeLogicUnit> _binder;

        public void BinderInitialize(IBinder<ESelectModeLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(ESelectModeLogicUnit.Show, Show);
            _binder.AddListenerObject(ESelectModeLogicUnit.Close, Close);
            _binder.AddListenerObject(ESelectModeLogicUnit.SetPolygonModeVisible, SetPolygonModeVisible);
            _binder.AddListenerObject(ESelectModeLogicUnit.SetDeathmatchModeVisible, SetDeathmatchModeVisible);
            _binder.AddListenerObject(ESelectModeLogicUnit.SetSurvivalModeVisible, SetSurvivalModeVisible);

            // Button listeners are attached here rather than in Awake because they send through
            // the binder. A click before binding would have no binder to use.
            _survivalButton.onClick.AddListener(OnSurvivalButtonClick);
            _deathmatchButton.onClick.AddListener(OnDeathmatchButtonClick);
            _polygonButton.onClick.AddListener(OnPolygonButtonClick);
            _closeButton.onClick.AddListener(() => _binder.InvokeEvent(ESelectModeLogicUnit.CloseButtonPress, null));
            _closeAreaButton.onClick.AddListener(() => _binder.InvokeEvent(ESelectModeLogicUnit.CloseButtonPress, null));
        }

        private void OnSurvivalButtonClick()
        {
            _binder.InvokeEvent(ESelectModeLogicUnit.SurvivalButtonPress, null);
            // All three mode buttons are disabled after a pick, so a second press cannot send
            // another mode event. Nothing in this class turns them back on.
            _survivalButton.interactable = false;
            _deathmatchButton.interactable = false;
            _polygonButton.interactable = false;
        }

        private void OnDeathmatchButtonClick()
        {
            _binder.InvokeEvent(ESelectModeLogicUnit.DeathmatchButtonPress, null);
            _survivalButton.interactable = false;
            _deathmatchButton.interactable = false;
            _polygonButton.interactable = false;
        }

        private void OnPolygonButtonClick()
        {
            _binder.InvokeEvent(ESelectModeLogicUnit.PolygonButtonPress, null);
            _survivalButton.interactable = false;
            _deathmatchButton.interactable = false;
            _polygonButton.interactable = false;
        }

        private void Awake()
        {
            // The fader must exist before Show, Close or Update use it, so it is created in Awake.
            _canvasGroupFader = new CanvasGroupFader(_canvasGroup);
        }

        private void SetPolygonModeVisible(object someObject)
        {
            // The payload is unboxed to bool, so anything other than a boxed bool throws
            // InvalidCastException.
            bool needVisible = (bool)someObject;
            _polygonModeAreaObject.SetActive(needVisible);
        }

        private void SetDeathmatchModeVisible(object someObject)
        {
            bool needVisible = (bool)someObject;
            _deathmatchModeAreaObject.SetActive(needVisible);
        }

        private void SetSurvivalModeVisible(object someObject)
        {
            bool needVisible = (bool)someObject;
            _survivalModeAreaObject.SetActive(needVisible);
        }

        private void Show(object someObject)
        {
            // Show and Hide only start a fade. CustomUpdate in Update moves it forward by each
            // frame's delta time.
            _canvasGroupFader.Show();
        }

        private void Close(object someObject)
        {
            _canvasGroupFader.Hide();
        }

        private void Update()
        {
            _canvasGroupFader.CustomUpdate(Time.deltaTime);
        }

        public void OnDestroy()
        {
            _binder?.Dispose();
        }
    }
}
