/*
 * Turns kill events into daily task progress and per-character statistics. Bind subscribes one
 * handler to OnKill, and each extra call adds another, which counts every kill again. Daily tasks
 * advance only when the killer is the storage's local character, compared by reference. Kills,
 * deaths and assists are instead counted on each participant's own IsLocal flag.
 */
using GameCore.Game.Common.Characters.Avatars.Enums;
using GameCore.Game.Common.Characters.CharacterEvents.Interfaces;
using GameCore.Game.Common.Characters.CharacterStorage.Interfaces;
using General.DailyTasks.General.Enums;
using General.DailyTasks.General.Interfaces;
using General.Enums;
using GameCore.Game.Common.GameRound.Interfaces;
using GameCore.Game.Common.Inventory.Weapons.Enums;

namespace GameCore.Game.Common.Characters.CharacterEvents
{
	public class CharacterEventBinder : ICharacterEventsBinder
	{
		private readonly ICharacterEvents _characterEvents;
		private readonly IGameRoundController _gameRoundController;
		private readonly ICharactersStorage _charactersStorage;
		private readonly IDailyTasksProgressStorage _dailyTasksProgressStorage;
		
		public CharacterEventBinder(ICharacterEvents characterEvents, IGameRoundController gameRoundController, 
			ICharactersStorage charactersStorage, IDailyTasksProgressStorage dailyTasksProgressStorage)
		{
			_characterEvents = characterEvents;
			_gameRoundController = gameRoundController;
			_charactersStorage = charactersStorage;
			_dailyTasksProgressStorage = dailyTasksProgressStorage;
		}

		public void Bind()
		{
			_characterEvents.OnKill += (killer, killed, assists, hitType, weaponType, damageType) =>
			{
				// Any missing killer, victim or assist list drops the whole event, including
				// statistics.
				if (killer == null || killed == null || assists == null)
				{
					return;
				}

				// This branch has no killer != killed check, unlike the kill statistic below.
				if (killer == _charactersStorage.GetLocalCharacter())
				{
					if (hitType == EHitType.Headshot)
					{
						_dailyTasksProgressStorage.AddProgress(EDailyTasksType.MakeHeadshots, 1);
					}

					// Kills with EWeaponType.Default are counted as melee kills.
					if (weaponType == EWeaponType.Default)
					{
						_dailyTasksProgressStorage.AddProgress(EDailyTasksType.KillEnemiesWithMelee, 1);
					}
				
					// Only Deathmatch and Survival give mode progress. Survival also counts toward
					// the battle royale tasks and, for the six listed weapon types, a per-weapon
					// task; any other weapon type adds nothing extra.
					if (_gameRoundController.CurrentGameMode == EGameMode.Deathmatch)
					{
						_dailyTasksProgressStorage.AddProgress(EDailyTasksType.KillEnemiesInDeatmatch, 1);
					}
					else if (_gameRoundController.CurrentGameMode == EGameMode.Survival)
					{
						_dailyTasksProgressStorage.AddProgress(EDailyTasksType.KillEnemiesInBattleRoyale, 1);

						switch (weaponType)
						{
							case EWeaponType.Pistol:
								_dailyTasksProgressStorage.AddProgress(
									EDailyTasksType.KillEnemiesWithPistolsInBatlleRoyale, 1);
								break;
						
							case EWeaponType.Shotgun:
								_dailyTasksProgressStorage.AddProgress(
									EDailyTasksType.KillEnemiesWithShotgunInBatlleRoyale, 1);
								break;
						
							case EWeaponType.Sniper:
								_dailyTasksProgressStorage.AddProgress(
									EDailyTasksType.KillEnemiesWitchSniperRifleInBatlleRoyale, 1);
								break;
						
							case EWeaponType.Rifle:
								_dailyTasksProgressStorage.AddProgress(
									EDailyTasksType.KillEnemiesWithRifleInBatlleRoyale, 1);
								break;
						
							case EWeaponType.SubmashineGun:
								_dailyTasksProgressStorage.AddProgress(
									EDailyTasksType.KillEnemiesWithSubmashineGunInBatlleRoyale, 1);
								break;
						
							case EWeaponType.MashineGun:
								_dailyTasksProgressStorage.AddProgress(
									EDailyTasksType.KillEnemiesWithMashineGunInBatlleRoyale, 1);
								break;
						}
					}
				}

				// Self-kills add no kill but still add a death below. For example, a local player
				// who kills themself gets Deaths + 1 and Kills unchanged.
				if (killer.IsLocal && killer != killed)
				{
					killer.StatisticContainer.SetKills(killer.StatisticContainer.Kills + 1);
				}

				if (killed.IsLocal)
				{
					killed.StatisticContainer.SetDeaths(killed.StatisticContainer.Deaths + 1);
				}

				// Null entries are skipped, so assist ids the storage could not resolve add
				// nothing.
				foreach (var assist in assists)
				{
					if (assist != null && assist.IsLocal)
					{
						assist.StatisticContainer.SetAssists(
							assist.StatisticContainer.Assists + 1);
					}
				}
			};
		}
	}
}
