/*
 * Hosts the room list window as the binder's view. It parents spawned room rows under the content
 * object, shows or hides the no-rooms text, fades the window in and out, and turns close and
 * create clicks into binder events. The fader built in Awake must exist before any ShowWindow or
 * CloseWindow event arrives.
 */
using Engine.LBV.Interfaces;
using GameCore.Lobby.RoomSelector.Enums;
using Unity.Components;
using UnityEngine;
using UnityEngine.UI;


namespace GameCore.Lobby.RoomSelector.Views
{
    public class RoomSelectorControllerView : MonoBehaviour, IView<ERoomSelectorLogicUnit>
    {
        [SerializeField] private GameObject _content;
        [SerializeField] private Button _closeWindowButton;
        [SerializeField] private Button _createButton;
        [SerializeField] private Text _noRoomsFoundText;
        [SerializeField] private CanvasGroup _canvasGroup;

        private IBinder<ERoomSelectorLogicUnit> _binder;
        private CanvasGroupFader _canvasGroupFader;

        private void Awake()
        {
            _canvasGroupFader = new CanvasGroupFader(_canvasGroup);
        }

        public void BinderInitialize(IBinder<ERoomSelectorLogicUnit> binder)
        {
            _binder = binder;

            _binder.AddListenerObject(ERoomSelectorLogicUnit.AttachRoom, AttachRoomView);
            _binder.AddListenerObject(ERoomSelectorLogicUnit.NoRoomsFoundShow, ShowNoRoomsFoundText);
            _binder.AddListenerObject(ERoomSelectorLogicUnit.NoRoomsFoundHide, HideNoRoomsFoundText);
            _binder.AddListenerObject(ERoomSelectorLogicUnit.ShowWindow, ShowWindow);
            _binder.AddListenerObject(ERoomSelectorLogicUnit.CloseWindow, CloseWindow);

            _closeWindowButton.onClick.AddListener(() => { _binder.InvokeEvent(ERoomSelectorLogicUnit.CloseButtonPressed, null); });
            _createButton.onClick.AddListener(() =>
            {
                _binder.InvokeEvent(ERoomSelectorLogicUnit.CreateButtonPressed, null);
            });
        }

        private void AttachRoomView(object someObject)
        {
            // The payload must be a GameObject, as sent by the controller's AttachRoom event; any
            // other type throws here.
            GameObject roomRowObj = (GameObject)someObject;
            roomRowObj.transform.SetParent(_content.transform);
            // SetParent keeps the world transform by default, which alters local scale under a
            // scaled parent; resetting it keeps each row at unit scale inside the list.
            roomRowObj.transform.localScale = Vector3.one;
        }

        private void ShowNoRoomsFoundText(object someObject)
        {
            _noRoomsFoundText.gameObject.SetActive(true);
        }

        private void HideNoRoomsFoundText(object someObject)
        {
            _noRoomsFoundText.gameObject.SetActive(false);
        }

        private void ShowWindow(object someObject)
        {
            _canvasGroupFader.Show();
        }

        private void CloseWindow(object someObject)
        {
            _canvasGroupFader.Hide();
        }

        private void Update()
        {
            // Advances any fade started by ShowWindow or CloseWindow by this frame's elapsed time.
            _canvasGroupFader.CustomUpdate(Time.deltaTime);
        }

        public void OnDestroy()
        {
            // Only a view that went through BinderInitialize has a binder to dispose.
            if (_binder == null) return;

            _binder.Dispose();
        }
    }
}
