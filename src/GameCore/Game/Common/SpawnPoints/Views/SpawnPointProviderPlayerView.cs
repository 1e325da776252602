/*
 * Player spawn-point view that works like the barrels view. On GetSpawnPoints it gathers every
 * active transform under the serialized parent, leaving out the parent. It then raises
 * GetSpawnPoints with that array. OnDestroy disposes the binder.
 */
using System.Linq;
using GameCore.Game.Common.SpawnPoints.Enums;
using UnityEngine;

namespace GameCore.Game.Common.SpawnPoints.Views
{
	public class SpawnPointProviderPlayerView : MonoBehaviour,
		Engine.LBV.Interfaces.IView<ESpawnPointProviderPlayerLogicUnit>
	{
		#region Component Members

		[SerializeField]
		private Transform _spawnPointsParent;

		#endregion

		private Transform[] _spawnPoints;

		private Engine.LBV.Interfaces.IBinder<ESpawnPointProviderPlayerLogicUnit> _binder;

		public void BinderInitialize(Engine.LBV.Interfaces.IBinder<ESpawnPointProviderPlayerLogicUnit> binder)
		{
			_binder = binder;
			_binder.AddListenerObject(ESpawnPointProviderPlayerLogicUnit.GetSpawnPoints,
				GetSpawnPoints);
		}

		private void GetSpawnPoints(object someObject)
		{
			// Nested grandchildren are included along with direct children; only the parent is
			// removed.
			_spawnPoints = _spawnPointsParent.GetComponentsInChildren<Transform>(false)
				.Where(t => t != _spawnPointsParent.transform).ToArray();
			_binder.InvokeEvent(ESpawnPointProviderPlayerLogicUnit.GetSpawnPoints, _spawnPoints);
		}

		public void OnDestroy()
		{
			// Guards against destruction before any binder was attached.
			if (_binder == null)
			{
				return;
			}

			_binder.Dispose();
		}
	}
}
