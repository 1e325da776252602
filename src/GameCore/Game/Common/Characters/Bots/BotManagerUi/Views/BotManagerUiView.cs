/*
 * Shows the bot count and five buttons that send add, remove and remove-all commands through the
 * binder; the add and remove buttons carry a count of 1 or 10. Incoming units set the count, lock
 * or unlock the buttons, store the translator and rebuild the label. The label is formatted with
 * the translator, so SetTranslator has to arrive before the first count.
 */
using UnityEngine;
using UnityEngine.UI;
using Engine.LBV.Interfaces;
using GameCore.Game.Common.Characters.Bots.BotManagerUi.Enums;
using Engine.PluginWrappers.Localization.Interfaces;

namespace GameCore.Game.Common.Characters.Bots.BotManagerUi.Views
{
    public class BotManagerUiView : MonoBehaviour, IView<EBotManagerUiLogicUnit>
    {
        [SerializeField] private Button _addBotButton;
        [SerializeField] private Button _removeBotButton;
        [SerializeField] private Button _addTenBotButton;
        [SerializeField] private Button _removeTenBotButton;
        [SerializeField] private Button _removeAllBotsButton;
        [SerializeField] private Text _numberOfBotsText;
        [SerializeField] private Text _buttonsAreLockedText;

        private IBinder<EBotManagerUiLogicUnit> _binder;
        private ITranslator _translator;
        private int _numberOfBots;

        public int NumberOfBots
        {
            get => _numberOfBots;
            set
            {
                _numberOfBots = value;
                // Example: a count of 3 gives the translated "Number of bots" text followed by "
                // :3".
                _numberOfBotsText.text = $"{_translator.Get("Number of bots")} :{_numberOfBots}";
            }
        }

        public void BinderInitialize(IBinder<EBotManagerUiLogicUnit> binder)
        {
            _binder = binder;

            _binder.AddListenerObject(EBotManagerUiLogicUnit.SetNumberOfBots, SetNumberOfBots);
            _binder.AddListenerObject(EBotManagerUiLogicUnit.SetButtonsActiveState, SetButtonsActiveState);
            _binder.AddListenerObject(EBotManagerUiLogicUnit.SetTranslator, SetTranslator);
            _binder.AddListenerObject(EBotManagerUiLogicUnit.Retranslate, Retranslate);

            _addBotButton.onClick.AddListener(() => _binder.InvokeEvent(EBotManagerUiLogicUnit.AddBot, 1));
            _addTenBotButton.onClick.AddListener(() => _binder.InvokeEvent(EBotManagerUiLogicUnit.AddBot, 10));
            _removeBotButton.onClick.AddListener(() => _binder.InvokeEvent(EBotManagerUiLogicUnit.RemoveBot, 1));
            _removeTenBotButton.onClick.AddListener(() => _binder.InvokeEvent(EBotManagerUiLogicUnit.RemoveBot, 10));
            _removeAllBotsButton.onClick.AddListener(() => _binder.InvokeEvent(EBotManagerUiLogicUnit.RemoveAllBots, null));
        }

        private void SetNumberOfBots(object someObject)
        {
            NumberOfBots = (int)someObject;
        }

        private void SetButtonsActiveState(object someObject)
        {
            var isEnabled = (bool)someObject;
            _addBotButton.interactable = isEnabled;
            _addTenBotButton.interactable = isEnabled;
            _removeBotButton.interactable = isEnabled;
            _removeTenBotButton.interactable = isEnabled;
            _removeAllBotsButton.interactable = isEnabled;
            // The locked notice is shown exactly when the buttons are disabled.
            _buttonsAreLockedText.gameObject.SetActive(!isEnabled);
        }

        private void SetTranslator(object someObject)
        {
            // The as cast leaves null for a payload that is not an ITranslator.
            _translator = someObject as ITranslator;
        }

        private void Retranslate(object someObject)
        {
            // Reassigning the same value reruns the setter, so the label picks up the new
            // language.
            NumberOfBots = _numberOfBots;
        }

        public void OnDestroy()
        {
            // There is nothing to release if the binder was never set.
            if (_binder == null) return;
            _binder.Dispose();
        }
    }
}
