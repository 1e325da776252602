/*
 * Keeps the player spawn points and picks random ones away from characters. When too few points
 * are free, it falls back to the points farthest from every character. Points load the same way as
 * for barrels: Initialize raises GetSpawnPoints, and SetSpawnPoints stores the Transform array it
 * receives. Distances are squared lengths to the nearest character, or float.MaxValue when there
 * are no characters.
 */
using System.Collections.Generic;
using System.Linq;
using GameCore.Game.Common.Characters.CharacterStorage.Interfaces;
using GameCore.Game.Common.SpawnPoints.Enums;
using GameCore.Game.Common.SpawnPoints.Interfaces;
using UnityEngine;

namespace GameCore.Game.Common.SpawnPoints.Controllers
{
	public class SpawnPointProviderPlayerController : ISpawnPointProviderPlayer
	{
		private readonly ICharactersStorage _charactersStorage;

		private SpawnPointInfo[] _spawnPointsInfo = new SpawnPointInfo[0];

		private Engine.LBV.Interfaces.IBinder<ESpawnPointProviderPlayerLogicUnit> _binder;

		public SpawnPointProviderPlayerController(ICharactersStorage charactersStorage)
		{
			_charactersStorage = charactersStorage;
		}

		public void BinderInitialize(Engine.LBV.Interfaces.IBinder<ESpawnPointProviderPlayerLogicUnit> binder)
		{
			_binder = binder;
			_binder.AddListenerObject(ESpawnPointProviderPlayerLogicUnit.GetSpawnPoints, SetSpawnPoints);
		}

		public void Initialize()
		{
			_binder.InvokeEvent(ESpawnPointProviderPlayerLogicUnit.GetSpawnPoints);
		}

		public SpawnPointInfo GetRandomSpawnPoint()
		{
			return _spawnPointsInfo[Random.Range(0, _spawnPointsInfo.Length)];
		}

		public SpawnPointInfo GetRandomFreeSpawnPoint(float minDistance)
		{
			var freeSpawnPoints = GetFreeSpawnPoints(minDistance).ToList();
			// With no free point this falls back to the single point whose nearest character is
			// farthest away.
			return freeSpawnPoints.Count > 0
				? freeSpawnPoints[Random.Range(0, freeSpawnPoints.Count)]
				: GetFarthestSpawnPoints().First();
		}

		public IEnumerable<SpawnPointInfo> GetRandomFreeSpawnPoints(int count, float minDistance)
		{
			var free = GetFreeSpawnPoints(minDistance).OrderBy(p => Random.value).Take(count).ToList();
			// Tops up with the farthest points not already picked; e.g. count 3 with one free
			// point gives that point plus the two farthest others. For a count of zero or more,
			// the result has count points, or all points if there are fewer.
			free.AddRange(GetFarthestSpawnPoints().Where(p => !free.Contains(p)).Take(count - free.Count));
			return free;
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

		private IEnumerable<SpawnPointInfo> GetFreeSpawnPoints(float minDistance)
		{
			return _spawnPointsInfo.Where(p => SqrDistanceToNearestCharacter(p) > minDistance * minDistance);
		}

		private IEnumerable<SpawnPointInfo> GetFarthestSpawnPoints()
		{
			return _spawnPointsInfo.OrderByDescending(SqrDistanceToNearestCharacter);
		}

		private float SqrDistanceToNearestCharacter(SpawnPointInfo spawnPoint)
		{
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
