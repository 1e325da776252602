/*
 * Feeds the deathmatch player HUD by sending binder events, keyed by EPlayerInfoLogicUnit, to a
 * view. BinderInitialize must run before Initialization, which pushes the translator, nickname,
 * panel visibility and starting values, and subscribes to language and character events.
 * CustomUpdate, called each frame, eases displayed HP and armor toward the model values and
 * resends kills when they change. Rank is recalculated on kills, joins and exits rather than every
 * frame. Dispose removes the event subscriptions.
 */
using System.Collections.Generic;
using GameCore.Game.Common.Characters.CharacterEvents.Interfaces;
using GameCore.Game.Common.Characters.CharacterStorage.Interfaces;
using GameCore.Game.Common.Characters.Containers.Interfaces;
using GameCore.Game.Common.Characters.Interfaces;
using GameCore.Game.Common.Characters.Player.PlayerInfo.Enums;
using GameCore.Game.Common.Characters.Player.PlayerInfo.Interfaces;
using GameCore.Game.Common.RankCalculator.Interfaces;
using Engine.Extensions.Unity.Interfaces;
using Engine.LBV.Interfaces;
using Engine.PluginWrappers.Localization.Interfaces;
using UnityEngine;

namespace GameCore.Game.Common.Characters.Player.PlayerInfo
{
    public class PlayerInfoControllerDeathmatch : IPlayerInfoController
    {
        /// <summary>
        /// Lerp rate per second; multiplied by the frame time it gives the fraction of the
        /// remaining gap closed each frame.
        /// </summary>
        private const float LerpSmoothing = 10f;
        private readonly IRankCalculator _rankCalculator;
        private readonly ITranslator _translator;
        private readonly ICharacterEvents _characterEvents;
        private readonly ICharactersStorage _charactersStorage;

        /// <summary>
        /// Last values sent to the view; frames compare against them so events are sent only on
        /// change.
        /// </summary>
        private int _currentKills;
        private float _currentHp;
        private float _currentArmor;

        private ICharacterModel _model;
        private IStatisticContainer _statisticContainer;
        private IBinder<EPlayerInfoLogicUnit> _binder;

        public PlayerInfoControllerDeathmatch(IRankCalculator rankCalculator,
            ITranslator translator,
            ICharacterEvents characterEvents,
            ICharactersStorage charactersStorage)
        {
            _rankCalculator = rankCalculator;
            _translator = translator;
            _characterEvents = characterEvents;
            _charactersStorage = charactersStorage;
        }

        public void BinderInitialize(IBinder<EPlayerInfoLogicUnit> binder)
        {
            _binder = binder;
        }

        public void Initialization(ICharacterModel model, IStatisticContainer statisticContainer)
        {
            // The translator goes first so the view has its label strings before the nickname and
            // counters are composed into text.
            _binder.InvokeEvent(EPlayerInfoLogicUnit.SetTranslator, _translator);
            _translator.OnLanguageChange += OnLanguageChange;

            _characterEvents.OnKill += OnCharacterKill;
            _characterEvents.OnCharacterJoin += OnCharactersChanged;
            _characterEvents.OnCharacterExit += OnCharactersChanged;

            _model = model;
            _statisticContainer = statisticContainer;

            _currentHp = _model.Hp;
            _currentArmor = _model.Armor;

            _binder.InvokeEvent(EPlayerInfoLogicUnit.SetNickname, _model.Nickname);
            _binder.InvokeEvent(EPlayerInfoLogicUnit.SetAliveTextState, false);
            _binder.InvokeEvent(EPlayerInfoLogicUnit.SetRankTextState, true);
            // Placeholder rank of 0/0, replaced by UpdateRank a few lines later.
            _binder.InvokeEvent(EPlayerInfoLogicUnit.SetRank, new KeyValuePair<int, int>(0, 0));
            SetKilledCharactersText(_statisticContainer.Kills);

            UpdateRank();
            // _currentArmor already equals the model value, so this call sends the starting armor
            // text and bar without easing; HP is only sent once it differs.
            UpdateArmor();
        }

        private void SetKilledCharactersText(int currentKills)
        {
            _binder.InvokeEvent(EPlayerInfoLogicUnit.SetKilled, currentKills);
        }

        private void OnLanguageChange()
        {
            _binder.InvokeEvent(EPlayerInfoLogicUnit.Retranslate, null);
        }

        /// <summary>
        /// All event arguments are ignored; any kill just triggers a rank refresh.
        /// </summary>
        private void OnCharacterKill(ICharacter killer, ICharacter killed, IEnumerable<ICharacter> assistCharacters,
            global::GameCore.Game.Common.Characters.Avatars.Enums.EHitType hitType,
            global::GameCore.Game.Common.Inventory.Weapons.Enums.EWeaponType weaponType,
            global::GameCore.Game.Common.Characters.Avatars.Enums.EDamageType damageType)
        {
            UpdateRank();
        }

        private void OnCharactersChanged(ICharacter character)
        {
            UpdateRank();
        }

        public void CustomUpdate(float deltaTime)
        {
            // Compares the rounded displayed value with the model, so easing stops once it is
            // within 0.5 of the target.
            if (Mathf.Round(_currentHp) != _model.Hp)
            {
                UpdateHp();
            }

            if (Mathf.Round(_currentArmor) != _model.Armor)
            {
                UpdateArmor();
            }

            if (_currentKills != _statisticContainer.Kills)
            {
                _currentKills = _statisticContainer.Kills;
                SetKilledCharactersText(_currentKills);
            }
        }

        private void UpdateHp()
        {
            // Uses Time.deltaTime, not the deltaTime parameter. Example: shown 100, model 50,
            // frame 0.02 s gives t = 0.2, new value 90, text "90/100%" and bar 0.9 when MaxHp is
            // 100. Mathf.Lerp clamps t to 1, so a frame of 0.1 s or longer jumps straight to the
            // target.
            _currentHp = Mathf.Lerp(_currentHp, _model.Hp, LerpSmoothing * Time.deltaTime);
            _binder.InvokeEvent(EPlayerInfoLogicUnit.SetHpText, $"{Mathf.Round(_currentHp)}/{_model.MaxHp}%");
            _binder.InvokeEvent(EPlayerInfoLogicUnit.SetHpBar, _currentHp / _model.MaxHp);
        }

        private void UpdateArmor()
        {
            _currentArmor = Mathf.Lerp(_currentArmor, _model.Armor, LerpSmoothing * Time.deltaTime);
            _binder.InvokeEvent(EPlayerInfoLogicUnit.SetArmorText, $"{Mathf.Round(_currentArmor)}/{_model.MaxArmor}%");
            _binder.InvokeEvent(EPlayerInfoLogicUnit.SetArmorBar, _currentArmor / _model.MaxArmor);
        }

        private void UpdateRank()
        {
            // Pair of (rank, total character count); the view shows it as "rank/count".
            var rank = new KeyValuePair<int, int>(_rankCalculator.CalculateRank(), _charactersStorage.CharactersCount);
            _binder.InvokeEvent(EPlayerInfoLogicUnit.SetRank, rank);
        }

        public void Dispose()
        {
            _translator.OnLanguageChange -= OnLanguageChange;

            _characterEvents.OnKill -= OnCharacterKill;
            _characterEvents.OnCharacterJoin -= OnCharactersChanged;
            _characterEvents.OnCharacterExit -= OnCharactersChanged;
        }
    }
}
