/*
 * Displays the player's HUD as a Unity component that listens to binder events keyed by
 * EPlayerInfoLogicUnit. Each listener unboxes its payload and either stores a value and rebuilds a
 * label, or writes text, fill or visibility directly. Translated prefixes are fetched when the
 * translator arrives and again on Retranslate, so labels stay current after a language change. The
 * binder is disposed when the object is destroyed.
 */
using System.Collections.Generic;
using GameCore.Game.Common.Characters.Player.PlayerInfo.Enums;
using Engine.LBV.Interfaces;
using Engine.PluginWrappers.Localization.Interfaces;
using UnityEngine;
using UnityEngine.UI;

namespace GameCore.Game.Common.Characters.Player.PlayerInfo
{
    public class PlayerInfoView : MonoBehaviour, IView<EPlayerInfoLogicUnit>
    {
        [SerializeField]
        private Text _nicknameText;
        [SerializeField]
        private Text _hpText;
        [SerializeField]
        private Text _aliveText;
        [SerializeField]
        private Text _killedText;
        [SerializeField]
        private Text _rankText;
        [SerializeField]
        private Image _hpFillImage;
        [SerializeField]
        private Text _armorText;
        [SerializeField]
        private Image _armorFillImage;
        [SerializeField]
        private GameObject _aliveGameObject;
        [SerializeField]
        private GameObject _rankGameObject;

        /// <summary>
        /// Raw values kept so labels can be rebuilt after a language change without the controller
        /// resending them.
        /// </summary>
        private int _aliveValue;
        private int _killedValue;
        private int _rankValue;
        private string _nicknameValue;

        private string _translateNickname;
        private string _translateAlive;
        private string _translateKilled;
        private string _translateRank;
        
        private ITranslator _translator;
        private IBinder<EPlayerInfoLogicUnit> _binder;

        /// <summary>
        /// Each payload is cast to an exact type, so senders must box that type: an int boxed as a
        /// long or a float fails with InvalidCastException.
        /// </summary>
        public void BinderInitialize(IBinder<EPlayerInfoLogicUnit> binder)
        {
            _binder = binder;
            
            _binder.AddListenerObject(EPlayerInfoLogicUnit.SetTranslator, SetTranslator);
            _binder.AddListenerObject(EPlayerInfoLogicUnit.Retranslate, Retranslate);
            _binder.AddListenerObject(EPlayerInfoLogicUnit.SetNickname, SetNickname);
            _binder.AddListenerObject(EPlayerInfoLogicUnit.SetAlive, SetAlive);
            _binder.AddListenerObject(EPlayerInfoLogicUnit.SetKilled, SetKilled);
            _binder.AddListenerObject(EPlayerInfoLogicUnit.SetRank, SetRank);
            _binder.AddListenerObject(EPlayerInfoLogicUnit.SetHpText, SetHpText);
            _binder.AddListenerObject(EPlayerInfoLogicUnit.SetHpBar, SetHpBar);
            _binder.AddListenerObject(EPlayerInfoLogicUnit.SetArmorText, SetArmorText);
            _binder.AddListenerObject(EPlayerInfoLogicUnit.SetArmorBar, SetArmorBar);
            _binder.AddListenerObject(EPlayerInfoLogicUnit.SetAliveTextState, SetAliveTextState);
            _binder.AddListenerObject(EPlayerInfoLogicUnit.SetRankTextState, SetRankTextState);
        }

        private void SetAliveTextState(object someObject)
        {
            // Shows or hides the whole alive panel, not just its text.
            var someBool = (bool)someObject;
            _aliveGameObject.SetActive(someBool);
        }

        private void SetRankTextState(object someObject)
        {
            var someBool = (bool)someObject;
            _rankGameObject.SetActive(someBool);
        }

        private void SetNickname(object someObject)
        {
            _nicknameValue = (string)someObject;
            UpdateNicknameText();
        }

        private void SetAlive(object someObject)
        {
            _aliveValue = (int)someObject;
            UpdateAliveText();
        }

        private void SetKilled(object someObject)
        {
            _killedValue = (int)someObject;
            UpdateKilledText();
        }

        private void SetRank(object someObject)
        {
            var rank = (KeyValuePair<int, int>) someObject;
            _rankValue = rank.Key;
            // The rank message writes the total count into the same field the alive label uses, so
            // a later alive-label rebuild shows that count.
            _aliveValue = rank.Value;
            UpdateRankText();
        }

        /// <summary>
        /// SetTranslator must arrive before the labels are built; otherwise the prefixes are null
        /// and a nickname "Bob" shows as ": Bob".
        /// </summary>
        private void SetTranslator(object someObject)
        {
            _translator = someObject as ITranslator;
            CreateTranslate();
        }

        /// <summary>
        /// Prefixes are fetched again before the labels are rebuilt, so each label picks up the new
        /// language.
        /// </summary>
        private void Retranslate(object someObject)
        {
            CreateTranslate();
            UpdateNicknameText();
            UpdateAliveText();
            UpdateKilledText();
            UpdateRankText();
        }

        private void CreateTranslate()
        {
            _translateAlive = _translator.Get("ALIVE");
            _translateNickname = _translator.Get("NICKNAME");
            _translateKilled = _translator.Get("KILLED");
            _translateRank = _translator.Get("RANK");
        }

        private void UpdateNicknameText()
        {
            _nicknameText.text = _translateNickname + ": " + _nicknameValue;
        }
        
        private void UpdateAliveText()
        {
            _aliveText.text = _translateAlive + ": " + _aliveValue;
        }

        private void UpdateKilledText()
        {
            _killedText.text = _translateKilled + ": " + _killedValue;
        }

        private void UpdateRankText()
        {
            // Example: prefix "RANK", rank 3 of 8 characters gives "RANK: 3/8".
            _rankText.text = $"{_translateRank}: {_rankValue}/{_aliveValue}";
        }

        private void SetHpText(object someObject)
        {
            _hpText.text = (string) someObject;
        }

        private void SetHpBar(object someObject)
        {
            // Image.fillAmount runs from 0 to 1, so the controller sends the value divided by its
            // maximum.
            _hpFillImage.fillAmount = (float)someObject;
        }

        private void SetArmorText(object someObject)
        {
            _armorText.text = (string)someObject;
        }

        private void SetArmorBar(object someObject)
        {
            _armorFillImage.fillAmount = (float)someObject;
        }

        public void OnDestroy()
        {
            // The view holds the last reference to the binder; null-conditional because
            // BinderInitialize may never have been called.
            _binder?.Dispose();
        }
    }
}
