/*
 * Counts the local player's kills and deaths into shared data and saves after each change. Build
 * stores the player and subscribes to kill events; Dispose removes that subscription.
 */
using System.Collections.Generic;
using GameCore.Game.Common.Characters.Interfaces;
using GameCore.Game.Common.Characters.Player.Interfaces;
using GameCore.Game.Common.Characters.Avatars.Enums;
using GameCore.Game.Common.Inventory.Weapons.Enums;
using GameCore.Shared;
using Zenject;

namespace GameCore.Game.Common.EntitiesBuilders.Builders
{
    public class PlayerKillsAndDeathsSaver : Interfaces.IPlayerKillsAndDeathsSaver, System.IDisposable
    {
        private SharedData _sharedData;
        private Characters.CharacterEvents.Interfaces.ICharacterEvents _characterEvents;
        private IPlayer _localPlayer;

        public PlayerKillsAndDeathsSaver(SharedData sharedData, Characters.CharacterEvents.Interfaces.ICharacterEvents characterEvents)
        {
            _sharedData = sharedData;
            _characterEvents = characterEvents;
        }

        public void Build(IPlayer localPlayer)
        {
            _localPlayer = localPlayer;

            _characterEvents.OnKill += OnCharacterKill;
        }

        private void OnCharacterKill(ICharacter killer, ICharacter killed, IEnumerable<ICharacter> assists, EHitType hitType, EWeaponType weaponType,
            EDamageType damageType)
        {
            // A kill counts only when the local player killed someone else; when the local player
            // dies, even by their own hand, only a death is recorded. Kills between other
            // characters change nothing.
            if (killer == _localPlayer && killed != _localPlayer)
            {
                _sharedData.Kills++;
                // Save runs on every increment, so counts persist even if the match ends abruptly.
                _sharedData.Save();
            }
            else if (killed == _localPlayer)
            {
                _sharedData.Deaths++;
                _sharedData.Save();
            }
        }

        public void Dispose()
        {
            _characterEvents.OnKill -= OnCharacterKill;
        }
    }
}
