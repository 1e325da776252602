/*
 * Declares character events. Join and exit carry one character. A kill carries the killer, the
 * killed, the assisting characters, the hit type, weapon type and damage type. The event source
 * needs Initialize and is disposable.
 */
using System;
using GameCore.Game.Common.Characters.Avatars.Enums;
using GameCore.Game.Common.Characters.Interfaces;
using GameCore.Game.Common.Inventory.Weapons.Enums;
using System.Collections.Generic;

namespace GameCore.Game.Common.Characters.CharacterEvents.Interfaces
{
    public delegate void CharacterEventDelegate(ICharacter character);
    
    public delegate void CharacterKillDelegate(ICharacter killer, ICharacter killed, IEnumerable<ICharacter> assists, EHitType hitType, EWeaponType weaponType, EDamageType damageType);
    
    public interface ICharacterEvents : IDisposable
    {
        event CharacterEventDelegate OnCharacterJoin;
        event CharacterEventDelegate OnCharacterExit;
        event CharacterKillDelegate OnKill;
        
        void Initialize();
    }
}
