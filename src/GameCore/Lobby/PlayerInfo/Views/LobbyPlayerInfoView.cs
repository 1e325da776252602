/*
 * Shows the player's nickname and danger value, labelling the danger with a translated word. It
 * redraws that label when the controller signals a language change.
 */
using Engine.LBV.Interfaces;
using Engine.PluginWrappers.Localization.Interfaces;
using GameCore.Lobby.PlayerInfo.Enums;
using UnityEngine;
using UnityEngine.UI;

namespace GameCore.Lobby.PlayerInfo.Views
{
    public class LobbyPlayerInfoView : MonoBehaviour, IView<ELobbyPlayerInfoLogicUnit>
    {
        [SerializeField] private Text _playerNicknameText;
        [SerializeField] private Text _playerDangerText;        

        private IBinder<ELobbyPlayerInfoLogicUnit> _binder;
        private ITranslator _translator;
        private int _danger;

        /// <summary>
        /// The setter rebuilds the label on every assignment, for example the translated RESPECT
        /// text followed by ": 120" for a value of 120. It needs the translator from SetTranslator
        /// to be set first.
        /// </summary>
        private int Danger
        {
            get { return _danger; }
            set
            {
                _danger = value;
                _playerDangerText.text = _translator.Get("RESPECT") + ": " + value;
            }
        }

        public void BinderInitialize(IBinder<ELobbyPlayerInfoLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(ELobbyPlayerInfoLogicUnit.SetNickname, SetNickname);
            _binder.AddListenerObject(ELobbyPlayerInfoLogicUnit.SetDanger, SetDanger);
            _binder.AddListenerObject(ELobbyPlayerInfoLogicUnit.SetTranslator, SetTranslator);
            _binder.AddListenerObject(ELobbyPlayerInfoLogicUnit.Retranslate, Retranslate);            
        }

        private void SetNickname(object someObject)
        {
            _playerNicknameText.text = (string)someObject;
        }

        private void SetDanger(object someObject)
        {
            Danger = (int)someObject;
        }

        private void SetTranslator(object someObject)
        {
            // A payload that is not an ITranslator leaves the field null.
            _translator = someObject as ITranslator;
        }

        private void Retranslate(object someObject)
        {
            // Reassigning the stored value reruns the setter, so the label is fetched again in the
            // current language.
            Danger = _danger;
        }

        public void OnDestroy()
        {
            _binder?.Dispose();
        }
    }
}
