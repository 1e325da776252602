/*
 * Keeps the barrel spawn points and picks random ones, optionally only those far enough from every
 * character. Initialize raises GetSpawnPoints on the binder. SetSpawnPoints is registered for that
 * same unit and replaces the stored points when it receives a Transform array, keying each point
 * by its object name. Until then the list is empty.
 */
using System.Collections.Generic;
using System.Linq;
using GameCore.Game.Common.Characters.CharacterStorage.Interfaces;
using GameCore.Game.Common.SpawnPoints.Enums;
using GameCore.Game.Common.SpawnPoints.Interfaces;
using UnityEngine;

namespace GameCore.Game.Common.SpawnPoints.Controllers
{
	public class SpawnPointProviderBarrelsController : ISpawnPointProviderBarrels
	{
		private readonly ICharactersStorage _charactersStorage;

		private SpawnPointInfo[] _spawnPointsInfo = new SpawnPointInfo[0];

		private Engine.LBV.Interfaces.IBinder<ESpawnPointProviderBarrelsLogicUnit> _binder;

		public SpawnPointProviderBarrelsController(ICharactersStorage charactersStorage)
		{
			_charactersStorage = charactersStorage;
		}

		public void BinderInitialize(Engine.LBV.Interfaces.IBinder<ESpawnPointProviderBarrelsLogicUnit> binder)
		{
			_binder = binder;
			_binder.AddListenerObject(ESpawnPointProviderBarrelsLogicUnit.GetSpawnPoints, SetSpawnPoints);
		}

		public void Initialize()
		{
			_binder.InvokeEvent(ESpawnPointProviderBarrelsLogicUnit.GetSpawnPoints);
		}

		public SpawnPointInfo GetRandomSpawnPoint()
		{
			// Returns null when no points are loaded instead of picking from an empty array.
			return _spawnPointsInfo.Length > 0 ? _spawnPointsInfo[Random.Range(0, _spawnPointsInfo.Length)] : null;
		}

		public SpawnPointInfo GetRandomFreeSpawnPoint(float minDistance)
		{
			return GetRandomFreeSpawnPoints(1, minDistance).FirstOrDefault();
		}

		public IEnumerable<SpawnPointInfo> GetRandomFreeSpawnPoints(int count, float minDistance)
		{
			// A point is free when its squared distance to the nearest character is strictly above
			// minDistance squared; e.g. minDistance 10 needs more than 100. Random sort keys
			// shuffle the free points, and fewer than count come back when not enough are free.
			return _spawnPointsInfo
				.Where(p => SqrDistanceToNearestCharacter(p) > minDistance * minDistance)
				.OrderBy(p => Random.value)
				.Take(count)
				.ToList();
		}

		public IEnumerable<SpawnPointInfo> GetAllSpawnPoints()
		{
			return _spawnPointsInfo;
		}

		#region Internal

		private void SetSpawnPoints(object someObject)
		{
			var spawnPoints = someObject as Transform[];
			_spawnPointsInfo = spawnPoints.Select(p => new SpawnPointInfo(p, p.name)).ToArray();
		}

		private float SqrDistanceToNearestCharacter(SpawnPointInfo spawnPoint)
		{
			// With no characters the result stays float.MaxValue, so every point counts as free.
			var min = float.MaxValue;
			foreach (var character in _charactersStorage.GetCharacters())
			{
				min = Mathf.Min(min, (character.Position - spawnPoint.Position).sqrMagnitude);
			}

			return min;
		}

		#endregion
	}
}
