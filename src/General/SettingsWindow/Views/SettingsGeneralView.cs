/*
 * Presents the general settings panel: a nickname field with an error line, music and sound volume
 * sliders, and a quality slider. User input goes to the binder as events, and the logic side sets
 * the displayed values back through events. Opening and closing switch the canvas group fully on
 * or off at once, with no fade. The binder is disposed together with the object.
 */
using Engine.LBV.Interfaces;
using General.SettingsWindow.Enums;
using UnityEngine;
using UnityEngine.UI;

namespace General.SettingsWindow.Views
{
    public class SettingsGeneralView : MonoBehaviour, IView<ESettingsGeneralLogicUnit>
    {
        [SerializeField]
        private Button _closeButton;

        [SerializeField]
        private Button _nicknameChangeButton;

        [SerializeField]
        private Button _openButton;

        [SerializeField]
        private CanvasGroup _canvasGroup;

        [SerializeField]
        private InputField _nicknameInputField;

        [SerializeField]
        private Slider _musicVolumeSlider;

        [SerializeField]
        private Slider _soundsVolumeSlider;

        [SerializeField]
        private Slider _qualitySlider;

        [SerializeField]
        private Text _nicknameErrorText;
        
        private int _qualityLevels;

        private IBinder<ESettingsGeneralLogicUnit> _binder;

        public void BinderInitialize(IBinder<ESettingsGeneralLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(ESettingsGeneralLogicUnit.Open, Open);
            _binder.AddListenerObject(ESettingsGeneralLogicUnit.Close, Close);
            _binder.AddListenerObject(ESettingsGeneralLogicUnit.SetNicknameInputText, SetNicknameInputText);
            _binder.AddListenerObject(ESettingsGeneralLogicUnit.SetNicknameErrorText, SetNicknameErrorText);
            // The two volume keys are both listened to here and raised by the sliders below; in
            // Unity, setting a slider's value to a new number fires onValueChanged, which raises
            // the same key again.
            _binder.AddListenerObject(ESettingsGeneralLogicUnit.ChangeSoundsVolume, SetSoundsVolume);
            _binder.AddListenerObject(ESettingsGeneralLogicUnit.ChangeMusicVolume, SetMusicVolume);
            _binder.AddListenerObject(ESettingsGeneralLogicUnit.SetQualityLevel, SetQualityLevel);
            _binder.AddListenerObject(ESettingsGeneralLogicUnit.SetQualityLevelMax, SetQualityLevelMax);
            _binder.AddListenerObject(ESettingsGeneralLogicUnit.SetFocusInputField, SetFocusInputField);
            
            _openButton.onClick.AddListener(() =>
            {
                _binder.InvokeEvent(ESettingsGeneralLogicUnit.OpenButtonPressed, null);
            });
            _closeButton.onClick.AddListener(() =>
            {
                _binder.InvokeEvent(ESettingsGeneralLogicUnit.CloseButtonPressed, null);
            });
            _nicknameChangeButton.onClick.AddListener(() =>
            {
                // Sends the field's current text when the button is pressed; finishing an edit
                // sends EndEditNickname separately.
                _binder.InvokeEvent(ESettingsGeneralLogicUnit.ChangeNicknamePressed, _nicknameInputField.text);
            });
            _nicknameInputField.onEndEdit.AddListener((newNickname) =>
            {
                _binder.InvokeEvent(ESettingsGeneralLogicUnit.EndEditNickname, newNickname);
            });
            _soundsVolumeSlider.onValueChanged.AddListener((float value) =>
            {
                _binder.InvokeEvent(ESettingsGeneralLogicUnit.ChangeSoundsVolume, value);
            });
            _musicVolumeSlider.onValueChanged.AddListener((float value) =>
            {
                _binder.InvokeEvent(ESettingsGeneralLogicUnit.ChangeMusicVolume, value);
            });
            _qualitySlider.onValueChanged.AddListener(OnChangeSliderValueQuality);
        }

        private void SetFocusInputField(object someObject)
        {
            // Selects and activates the field only when it is not already focused.
            if (_nicknameInputField.isFocused == false)
            {
                _nicknameInputField.Select();
                _nicknameInputField.ActivateInputField();
            }
        }

        private void SetMusicVolume(object someObject)
        {
            _musicVolumeSlider.value = (float) someObject;
        }

        private void SetSoundsVolume(object someObject)
        {
            _soundsVolumeSlider.value = (float) someObject;
        }

        private void SetQualityLevel(object someObject)
        {
            // The payload must be a boxed int; since the value changes the slider, this also runs
            // OnChangeSliderValueQuality.
            _qualitySlider.value = (int) someObject;
        }
        
        private void SetQualityLevelMax(object someObject)
        {
            // The slider's top value is the count passed in; the count is also kept in
            // _qualityLevels.
            _qualityLevels = (int) someObject;
            _qualitySlider.maxValue = _qualityLevels;
        }

        private void OnChangeSliderValueQuality(float value)
        {
            // Snaps the value to a whole level, so 2.6 becomes 3. When rounding changes the value,
            // the setter fires onValueChanged and re-enters this method, and that inner call
            // reports the same level as well.
            _qualitySlider.value = Mathf.Round(value);
            _binder.InvokeEvent(ESettingsGeneralLogicUnit.OnChangeQuality, (int) _qualitySlider.value);
        }

        private void SetNicknameInputText(object someObject)
        {
            _nicknameInputField.text = (string) someObject;
        }

        private void SetNicknameErrorText(object someObject)
        {
            var errorText = (string) someObject;
            _nicknameErrorText.text = errorText;
            // The error line is visible only when the text is neither null nor empty.
            _nicknameErrorText.gameObject.SetActive(string.IsNullOrEmpty(errorText) == false);
        }

        private void Open(object someObject)
        {
            _canvasGroup.interactable = true;
            _canvasGroup.blocksRaycasts = true;
            _canvasGroup.alpha = 1f;
        }

        private void Close(object someObject)
        {
            // Ends editing before hiding, so the field does not stay active while the panel is
            // invisible.
            _nicknameInputField.DeactivateInputField();
            _canvasGroup.interactable = false;
            _canvasGroup.blocksRaycasts = false;
            _canvasGroup.alpha = 0f;
        }

        public void OnDestroy()
        {
            _binder?.Dispose();
        }
    }
}
