/*
 * Relays character storage changes as join and exit events. It also converts each character
 * model's death into a kill event, with the killer and assisting characters looked up by id.
 * Initialize first raises join for characters already stored, then subscribes, so characters added
 * before and after it both get a die handler. Dispose unsubscribes from storage and clears its own
 * events; handlers already attached to models are not removed.
 */
using System;
using GameCore.Game.Common.Characters.CharacterEvents.Interfaces;
using GameCore.Game.Common.Characters.CharacterStorage.Interfaces;
using GameCore.Game.Common.Characters.Interfaces;
using GameCore.Game.Common.Inventory.Weapons.Enums;
using System.Linq;
using GameCore.Game.Common.Characters.Avatars.Enums;

namespace GameCore.Game.Common.Characters.CharacterEvents
{
	public class CharacterEvents : ICharacterEvents, IDisposable
	{
		public event CharacterEventDelegate OnCharacterJoin;
		public event CharacterEventDelegate OnCharacterExit;
		public event CharacterKillDelegate OnKill;

		private readonly ICharactersStorage _charactersStorage;

		public CharacterEvents(ICharactersStorage charactersStorage)
		{
			_charactersStorage = charactersStorage;
		}
		
		public void Initialize()
		{
			foreach (var character in _charactersStorage.GetCharacters())
			{
				CharactersStorageOnAddCharacter(character);
			}
			
			_charactersStorage.OnAddCharacter += CharactersStorageOnAddCharacter;
			_charactersStorage.OnRemoveCharacter += CharactersStorageOnRemoveCharacter;
		}


		private void CharactersStorageOnAddCharacter(ICharacter character)
		{
			OnCharacterJoin?.Invoke(character);

			// The lambda captures the dying character and drops weaponId. It cannot be
			// unsubscribed, so it lives as long as the model's OnDie subscribers.
			character.Model.OnDie += (hitType, damageType, weaponType, damageOwnerId, weaponId, assits) => { Kill(character, hitType, damageType, weaponType, damageOwnerId, assits); };
		}

		private void CharactersStorageOnRemoveCharacter(ICharacter character)
		{
			OnCharacterExit?.Invoke(character);
		}
		
		private void Kill(ICharacter killed, EHitType hitType, EDamageType damageType, EWeaponType weaponType, int damageOwnerId, int[] assists)
		{
			var killer = _charactersStorage.GetCharacterById(damageOwnerId);
			// Select is deferred: ids are resolved against storage each time the sequence is
			// enumerated, not when the event is raised.
			var characters = assists.Select(a => _charactersStorage.GetCharacterById(a));
			
			OnKill?.Invoke(killer, killed, characters, hitType, weaponType, damageType);
		}

		public void Dispose()
		{
			_charactersStorage.OnAddCharacter -= CharactersStorageOnAddCharacter;
			_charactersStorage.OnRemoveCharacter -= CharactersStorageOnRemoveCharacter;
			
			OnCharacterJoin = null;
			OnCharacterExit = null;
			OnKill = null;
		}
	}
}
