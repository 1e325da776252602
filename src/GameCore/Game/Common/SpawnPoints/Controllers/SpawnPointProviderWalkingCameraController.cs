/*
 * Holds the walking-camera spawn points as SpawnPointInfo records and returns a random one or one
 * found by id. BinderInitialize registers the GetSpawnPointsFromView listener, and Initialize then
 * raises GetSpawnPoints. The view answers with a Transform array, and each transform becomes a
 * record whose id is the transform's name. BinderInitialize must therefore run before Initialize,
 * and both pickers need Initialize to have filled the array.
 */
using System.Linq;
using GameCore.Game.Common.SpawnPoints.Enums;
using GameCore.Game.Common.SpawnPoints.Interfaces;
using UnityEngine;

namespace GameCore.Game.Common.SpawnPoints.Controllers
{
	public class SpawnPointProviderWalkingCameraController : ISpawnPointProviderWalkingCamera,
		Engine.LBV.Interfaces.ILogic<ESpawnPointProviderWalkingCameraLogicUnit>
	{
		private Transform[] _spawnPointsTransform;
		private SpawnPointInfo[] _spawnPointsInfo;

		private Engine.LBV.Interfaces.IBinder<ESpawnPointProviderWalkingCameraLogicUnit> _binder;

		public void BinderInitialize(Engine.LBV.Interfaces.IBinder<ESpawnPointProviderWalkingCameraLogicUnit> binder)
		{
			_binder = binder;
			_binder.AddListenerObject(ESpawnPointProviderWalkingCameraLogicUnit.GetSpawnPointsFromView, GetSpawnPointsFromView);
		}

		public void Initialize()
		{
			_binder.InvokeEvent(ESpawnPointProviderWalkingCameraLogicUnit.GetSpawnPoints);
		}

		public SpawnPointInfo GetRandomAirplaneSpawnPoint()
		{
			// The int overload of Random.Range excludes its upper bound, so with 3 points the
			// index is 0, 1 or 2.
			return _spawnPointsInfo[Random.Range(0, _spawnPointsInfo.Length)];
		}

		public SpawnPointInfo GetSpawnPointById(string id)
		{
			// Returns null when no name matches; if names repeat, the first one in child order
			// wins.
			return _spawnPointsInfo.FirstOrDefault(s => s.Id == id);
		}

		#region Internal

		private void GetSpawnPointsFromView(object someObject)
		{
			_spawnPointsTransform = someObject as Transform[];
			// Position and rotation are read once here, so later moves of the scene transforms are
			// not seen by the pickers.
			_spawnPointsInfo = _spawnPointsTransform.Select(p => new SpawnPointInfo(p, p.name)).ToArray();
		}

		#endregion
	}
}
