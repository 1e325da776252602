/*
 * Turns character events into rows for the on-screen event feed. BindEvents subscribes three
 * handlers to ICharacterEvents, and Dispose removes the same three, undoing one BindEvents call.
 * Joins, leaves and kills are each wrapped in a GameEventInfo with the event type and nicknames,
 * then passed to IGameEventsInfoController.DrawEvent. Kills get their event type from
 * GetGameEventType.
 */
using System;
using System.Collections.Generic;
using GameCore.Game.Common.Characters.Avatars.Enums;
using GameCore.Game.Common.Characters.CharacterEvents.Interfaces;
using GameCore.Game.Common.Characters.Interfaces;
using GameCore.Game.Common.GameEventsInfo.Data;
using GameCore.Game.Common.GameEventsInfo.Interfaces;
using GameCore.Game.Common.Inventory.Weapons.Enums;

namespace GameCore.Game.Common.GameEventsInfo.Controllers
{
    public class GameEventsBinder: IGameEventsBinder, IDisposable
    {
        private readonly ICharacterEvents _characterEvents;
        private readonly IGameEventsInfoController _gameEventsInfoController;

        public GameEventsBinder(ICharacterEvents characterEvents, IGameEventsInfoController gameEventsInfoController)
        {
            _characterEvents = characterEvents;
            _gameEventsInfoController = gameEventsInfoController;
        }

        public void BindEvents()
        {
            _characterEvents.OnCharacterJoin += JoinCharacter;
            _characterEvents.OnCharacterExit += ExitCharacter;
            
            _characterEvents.OnKill += KillCharacter;
        }
        
        private void JoinCharacter(ICharacter character)
        {
            _gameEventsInfoController.DrawEvent(new GameEventInfo(GameCore.Enums.EGameEvent.PlayerJoin, character.Nickname));
        }
        
        private void ExitCharacter(ICharacter character)
        {
            // Leaves are skipped only for the local human player; a local bot or any remote
            // character still produces a PlayerLeave row.
            if (character.IsLocal && !character.IsBot) return;
            
            _gameEventsInfoController.DrawEvent(new GameEventInfo(GameCore.Enums.EGameEvent.PlayerLeave, character.Nickname));
        }

        private void KillCharacter(ICharacter killer, ICharacter killed, IEnumerable<ICharacter> assists, EHitType hitType, EWeaponType weaponType, EDamageType damageType)
        {
            // A kill with a null killer or a null victim draws nothing.
            if (killer != null && killed != null)
            {
                _gameEventsInfoController.DrawEvent(new GameEventInfo(GetGameEventType(hitType, damageType, weaponType), killer.Nickname, killed.Nickname));
            }
        }
        
        /// <summary>
        /// The type is chosen by precedence: a headshot wins over everything, then barrel or
        /// death-area damage, then the weapon type. For example, a headshot with Barrel damage
        /// yields PlayerKillHeadshot. A body hit from a Sniper whose damage type is neither Barrel
        /// nor DeathArea yields PlayerKillSniper.
        /// </summary>
        private GameCore.Enums.EGameEvent GetGameEventType(EHitType hitType, EDamageType damageType, EWeaponType weaponType)
        {
            if(hitType == EHitType.Headshot)
                return GameCore.Enums.EGameEvent.PlayerKillHeadshot;

            switch (damageType)
            {
                case EDamageType.Barrel: return GameCore.Enums.EGameEvent.PlayerKillBarrel;
                
                case EDamageType.DeathArea: return GameCore.Enums.EGameEvent.PlayerKillDeathArea;
            }
            
            switch (weaponType)
            {
                case EWeaponType.Default: return GameCore.Enums.EGameEvent.PlayerKillDefault;

                case EWeaponType.Melee: return GameCore.Enums.EGameEvent.PlayerKillMelee;
                
                case EWeaponType.Pistol: return GameCore.Enums.EGameEvent.PlayerKillPistol;
                
                // Machine guns, submachine guns and rifles share PlayerKillRifle, and so they also
                // share its icon.
                case EWeaponType.MashineGun:
                case EWeaponType.SubmashineGun:    
                case EWeaponType.Rifle: return GameCore.Enums.EGameEvent.PlayerKillRifle;
                
                case EWeaponType.Shotgun: return GameCore.Enums.EGameEvent.PlayerKillShotgun;
                
                case EWeaponType.Sniper: return GameCore.Enums.EGameEvent.PlayerKillSniper;

                // Any weapon type not listed throws here; KillCharacter does not catch it, so the
                // exception reaches whatever raised OnKill.
                default: throw new ArgumentOutOfRangeException(nameof(weaponType), weaponType, null);
            }
        }

        public void Dispose()
        {
            _characterEvents.OnCharacterJoin -= JoinCharacter;
            _characterEvents.OnCharacterExit -= ExitCharacter;
            
            _characterEvents.OnKill -= KillCharacter;
        }
    }
}
