/*
 * Wires game events to the battle-finish analytics controller for the local player. Bind stores
 * the player, the character events and the character storage, then subscribes to shots from each
 * weapon in the local inventory and any added later, to damage taken by each character present or
 * added later, and to kills. Damage and kills count only when the local player caused them. They
 * are credited to the local player's current weapon at that moment. Unbind detaches the inventory,
 * storage and kill subscriptions.
 */
using System.Collections.Generic;
using Engine.ExtensionMethods;
using GameCore.Game.Common.Characters.Avatars.Enums;
using GameCore.Game.Common.Characters.CharacterEvents.Interfaces;
using GameCore.Game.Common.Characters.CharacterStorage.Interfaces;
using GameCore.Game.Common.Characters.Interfaces;
using GameCore.Game.Common.Characters.Player.Interfaces;
using GameCore.Game.Common.Inventory.Weapons.Enums;
using GameCore.Game.Common.Inventory.Weapons.Weapon.Interfaces;
using General.AnalyticsEvents.Interfaces;

namespace General.AnalyticsEvents.Implementations
{
    public class AnalyticsBattleFinishEventsBinder : IAnalyticsBattleFinishEventsBinder
    {
        private readonly IAnalyticsBattleFinishController _analyticsBattleFinishController;
        
        private IPlayer _localPlayer;
        private ICharacterEvents _characterEvents;
        private ICharactersStorage _characterStorage;

        public AnalyticsBattleFinishEventsBinder(IAnalyticsBattleFinishController analyticsBattleFinishController)
        {
            _analyticsBattleFinishController = analyticsBattleFinishController;
        }

        public void Bind(IPlayer localPlayer, ICharacterEvents characterEvents, ICharactersStorage charactersStorage)
        {
            _localPlayer = localPlayer;
            _characterEvents = characterEvents;
            _characterStorage = charactersStorage;
            
            BindLocalPlayer();
            BindCharactersStorage();
            BindCharacterEvents();
        }

        private void BindLocalPlayer()
        {
            // Each weapon already held gets its own shot handler that captures that weapon, so its
            // shots are counted under its own name.
            foreach (var weapon in _localPlayer.Inventory.Weapons.GetContainsItems())
            {
                weapon.OnShot += () =>
                {
                    _analyticsBattleFinishController.AddUseWeaponShot(weapon.Name, 1);
                };
            }
            
            _localPlayer.Inventory.Weapons.OnAddItem += LocalPlayerOnAddWeapon;
        }

        private void BindCharactersStorage()
        {
            foreach (var character in _characterStorage.GetCharacters())
            {
                // Characters already present are subscribed here. Characters added later are
                // picked up by OnAddCharacter, and removed ones are unsubscribed in
                // OnRemoveCharacter.
                character.Model.OnTakeDamage += OnTakeDamage;
            }
            
            _characterStorage.OnAddCharacter += OnAddCharacter;
            _characterStorage.OnRemoveCharacter += OnRemoveCharacter;
        }

        private void BindCharacterEvents()
        {
            _characterEvents.OnKill += OnKill;
        }

        private void OnKill(ICharacter killer, 
            ICharacter killed, 
            IEnumerable<ICharacter> assists,
            EHitType hitType, 
            EWeaponType weaponType, 
            EDamageType damageType)
        {
            // Counts only kills the local player makes on someone else, so a self-kill is ignored.
            // The weapon credited is the one held when the event fires, not the weaponType
            // argument.
            if (killer == _localPlayer && killed != _localPlayer)
            {
                _analyticsBattleFinishController.AddUseWeaponKill(_localPlayer.WeaponsContainer?.CurrentWeapon.Name, 1);
            }
        }

        private void LocalPlayerOnAddWeapon(IWeapon weapon, int index)
        {
            weapon.OnShot += () =>
            {
                _analyticsBattleFinishController.AddUseWeaponShot(weapon.Name, 1);
            };
        }

        private void OnAddCharacter(ICharacter character)
        {
            character.Model.OnTakeDamage += OnTakeDamage;
        }
        
        private void OnRemoveCharacter(ICharacter character)
        {
            character.Model.OnTakeDamage -= OnTakeDamage;
        }

        private void OnTakeDamage(EHitType hitType, EDamageType damageType, EWeaponType weaponType, int damageOwnerId, int damage)
        {
            // Damage events from every character arrive here, so the owner id check keeps only
            // damage dealt by the local player. Each such event adds the damage amount and one
            // hit.
            if (damageOwnerId == _localPlayer.Id)
            {
                _analyticsBattleFinishController.AddUseWeaponDamage(_localPlayer.WeaponsContainer?.CurrentWeapon.Name, damage);
                _analyticsBattleFinishController.AddUseWeaponHit(_localPlayer.WeaponsContainer?.CurrentWeapon.Name, 1);
            }
        }

        public void Unbind()
        {
            _localPlayer.Inventory.Weapons.OnAddItem -= LocalPlayerOnAddWeapon;
            _characterStorage.OnAddCharacter -= OnAddCharacter;
            _characterStorage.OnRemoveCharacter -= OnRemoveCharacter;
            _characterEvents.OnKill -= OnKill;
        }
    }
}
