/*
 * Drives the room-creation window as the view side of a binder. Button clicks become events sent
 * to the binder. Events pushed back through the binder toggle controls, set the mode caption, swap
 * the translator and fade the window. Awake seeds a random room name and builds the fader,
 * BinderInitialize wires both directions, and Update advances the fade every frame. The translator
 * must arrive through SetTranslator before any mode text is set, because the Mode setter reads it.
 */
using System;
using Engine.LBV.Interfaces;
using Engine.PluginWrappers.Localization.Interfaces;
using GameCore.Lobby.RoomCreator.Enums;
using Unity.Components;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;


namespace GameCore.Lobby.RoomCreator.Views
{
    public class RoomCreatorControllerView : MonoBehaviour, IView<ERoomCreatorLogicUnit>
    {
        [SerializeField] private InputField _roomNameInputField;
        [SerializeField] private Button _closeButton;
        [SerializeField] private Button _deathmatchButton;
        [SerializeField] private Button _survivalButton;
        [SerializeField] private Button _createRoomButton;
        [SerializeField] private Text _currentModeText;
        [SerializeField] private CanvasGroup _canvasGroup;

        private IBinder<ERoomCreatorLogicUnit> _binder;
        private CanvasGroupFader _canvasGroupFader;
        private ITranslator _translator;
        private string _mode;

        /// <summary>
        /// Setting Mode stores the raw mode string and rebuilds the caption as the translated
        /// GAME_MODE prefix followed by that string; the getter returns the raw value without the
        /// prefix.
        /// </summary>
        private string Mode
        {
            get
            {
                return _mode;
            }
            set
            {
                _mode = value;
                _currentModeText.text = _translator.Get("GAME_MODE") + value;
            }
        }

        private void Awake()
        {
            // Unity's integer Random.Range excludes its upper bound, so the default name runs from
            // Room1000 to Room9998, for example Room4821.
            _roomNameInputField.text = $"Room{Random.Range(1000, 9999)}";
            _canvasGroupFader = new CanvasGroupFader(_canvasGroup);
        }

        public void BinderInitialize(IBinder<ERoomCreatorLogicUnit> binder)
        {
            _binder = binder;
            // The room name is read when the button is clicked, not when the listener is added, so
            // edits typed after binding are what gets sent.
            _createRoomButton.onClick.AddListener(() => { _binder.InvokeEvent(ERoomCreatorLogicUnit.CreateRoomButtonPressed, _roomNameInputField.text); });
            _closeButton.onClick.AddListener(() => { _binder.InvokeEvent(ERoomCreatorLogicUnit.CloseButtonPressed, null); });
            _deathmatchButton.onClick.AddListener(() => { _binder.InvokeEvent(ERoomCreatorLogicUnit.DeathmatchButtonPressed, null); });
            _survivalButton.onClick.AddListener(() => { _binder.InvokeEvent(ERoomCreatorLogicUnit.SurvivalButtonPressed, null); });

            _binder.AddListenerObject(ERoomCreatorLogicUnit.CreateRoomButtonSetState, CreateButtonSetState);
            _binder.AddListenerObject(ERoomCreatorLogicUnit.InputFieldSetState, InputFieldSetState);
            _binder.AddListenerObject(ERoomCreatorLogicUnit.DeathmatchButtonSetState, DeathmatchButtonSetState);
            _binder.AddListenerObject(ERoomCreatorLogicUnit.SurvivalButtonSetState, SurvivalButtonSetState);
            _binder.AddListenerObject(ERoomCreatorLogicUnit.SetCurrentModeText, SetCurrentModeText);
            _binder.AddListenerObject(ERoomCreatorLogicUnit.ShowWindow, ShowWindow);
            _binder.AddListenerObject(ERoomCreatorLogicUnit.CloseWindow, CloseWindow);
            _binder.AddListenerObject(ERoomCreatorLogicUnit.SetTranslator, SetTranslate);
            _binder.AddListenerObject(ERoomCreatorLogicUnit.Retranslate, Retranslate);
        }
        private void SetTranslate(object someObject)
        {
            _translator = someObject as ITranslator;
        }
        /// <summary>
        /// Reassigns the stored mode through the setter so the caption is rebuilt with the current
        /// translator, for example after the language changes.
        /// </summary>
        private void Retranslate(object someObject)
        {
            Mode = _mode;
        }

        private void CreateButtonSetState(object someObject)
        {
            // The payload must be a boxed bool; anything else, including null, throws on this
            // cast, and the other SetState handlers below follow the same rule.
            bool state = (bool)someObject;
            _createRoomButton.interactable = state;
        }

        private void InputFieldSetState(object someObject)
        {
            bool state = (bool)someObject;
            _roomNameInputField.interactable = state;
        }

        private void DeathmatchButtonSetState(object someObject)
        {
            bool state = (bool)someObject;
            _deathmatchButton.interactable = state;
        }

        private void SurvivalButtonSetState(object someObject)
        {
            bool state = (bool)someObject;
            _survivalButton.interactable = state;
        }

        private void SetCurrentModeText(object someObject)
        {
            // A null payload passes this cast and leaves a caption made of just the translated
            // prefix.
            string currentModeText = (string)someObject;
            Mode = currentModeText;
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
            // The binder is set only in BinderInitialize, so a view destroyed before binding has
            // nothing to dispose.
            if (_binder == null) return;

            _binder.Dispose();
        }
    }
}
