/*
 * Presents the controls-layout panel: it fades a canvas group in and out, turns five button clicks
 * into binder events, and disables the button of the active layout. Awake builds the fader and the
 * mode-to-button map, and Update advances the fade every frame. The binder is disposed together
 * with the object.
 */
using System.Collections.Generic;
using Engine.LBV.Interfaces;
using Unity.Components;
using General.SettingsWindow.Enums;
using GameCore.Game.Common.Enums;
using UnityEngine;
using UnityEngine.UI;
using Time = UnityEngine.Time;

namespace General.SettingsWindow.Views
{
    public class SettingsControlsView : MonoBehaviour, IView<ESettingsControlsLogicUnit>
    {
        [SerializeField]
        private CanvasGroup _canvasGroup;
        
        [SerializeField]
        private Button _openButton;
        
        [SerializeField]
        private Button _backButton;
        
        [SerializeField]
        private Button _closeButton;
        
        [SerializeField]
        private Button _defaultLayoutButton;
        
        [SerializeField]
        private Button _alternateLayoutButton;
        
        private CanvasGroupFader _canvasGroupFader;
        
        /// <summary>
        /// Maps a layout mode to its button; only the two modes added in Awake are known.
        /// </summary>
        private IDictionary<EGameUiLayoutMode, Button> _buttons;

        private IBinder<ESettingsControlsLogicUnit> _binder;
       
        public void BinderInitialize(IBinder<ESettingsControlsLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(ESettingsControlsLogicUnit.Show, Show);
            _binder.AddListenerObject(ESettingsControlsLogicUnit.Close, Close);
            _binder.AddListenerObject(ESettingsControlsLogicUnit.SelectButton, SelectButton);
            _openButton.onClick.AddListener(() =>
            {
                _binder.InvokeEvent(ESettingsControlsLogicUnit.OpenButtonPressed, null);
            });
            _backButton.onClick.AddListener(() =>
            {
                _binder.InvokeEvent(ESettingsControlsLogicUnit.BackButtonPressed, null);
            });
            _closeButton.onClick.AddListener(() =>
            {
                _binder.InvokeEvent(ESettingsControlsLogicUnit.CloseButtonPressed, null);
            });
            _defaultLayoutButton.onClick.AddListener(() =>
            {
                _binder.InvokeEvent(ESettingsControlsLogicUnit.DefaultLayoutButtonPressed, null);
            });
            _alternateLayoutButton.onClick.AddListener(() =>
            {
                _binder.InvokeEvent(ESettingsControlsLogicUnit.AlternateLayoutButtonPressed, null);
            });
        }
        
        private void Awake()
        {
            _canvasGroupFader = new CanvasGroupFader(_canvasGroup);
            _buttons = new Dictionary<EGameUiLayoutMode, Button>();
            _buttons.Add(EGameUiLayoutMode.UiLayoutDefault, _defaultLayoutButton);
            _buttons.Add(EGameUiLayoutMode.UiLayoutAlternate, _alternateLayoutButton);
        }

        private void SelectButton(object someObject)
        {
            // The payload must be a boxed EGameUiLayoutMode, or this cast throws.
            var selectedMode = (EGameUiLayoutMode) someObject;
            // The chosen mode's button is disabled and the other is enabled, so selecting the
            // alternate layout leaves only the default button clickable; a mode missing from the
            // map enables both.
            foreach (var mode in _buttons.Keys)
            {
                if (mode == selectedMode)
                {
                    _buttons[mode].interactable = false;
                    continue;
                }
                _buttons[mode].interactable = true;
            }
        }

        private void Show(object someObject)
        {
            _canvasGroupFader.Show();
        }

        private void Close(object someObject)
        {
            _canvasGroupFader.Hide();
        }

        private void Update()
        {
            // Advances whichever fade Show or Close started, using the frame time.
            _canvasGroupFader.CustomUpdate(Time.deltaTime);
        }

        public void OnDestroy()
        {
            // The null-conditional call covers an object destroyed before BinderInitialize ran.
            _binder?.Dispose();
        }
    }
}
