/*
 * Scene view for barrel spawn points. When GetSpawnPoints is raised, it collects the active
 * transforms under the serialized parent and sends them back through the binder on the same event
 * key. The binder is disposed when the object is destroyed.
 */
using System.Linq;
using GameCore.Game.Common.SpawnPoints.Enums;
using UnityEngine;

namespace GameCore.Game.Common.SpawnPoints.Views
{
	public class SpawnPointProviderBarrelsView : MonoBehaviour,
		Engine.LBV.Interfaces.IView<ESpawnPointProviderBarrelsLogicUnit>
	{
		#region Component Members

		[SerializeField]
		private Transform _spawnPointsParent;

		#endregion

		private Transform[] _spawnPoints;

		private Engine.LBV.Interfaces.IBinder<ESpawnPointProviderBarrelsLogicUnit> _binder;

		public void BinderInitialize(Engine.LBV.Interfaces.IBinder<ESpawnPointProviderBarrelsLogicUnit> binder)
		{
			_binder = binder;
			_binder.AddListenerObject(ESpawnPointProviderBarrelsLogicUnit.GetSpawnPoints,
				GetSpawnPoints);
		}

		private void GetSpawnPoints(object someObject)
		{
			// GetComponentsInChildren returns the parent itself and every active descendant at any
			// depth, so the filter removes only the parent; inactive children are skipped.
			_spawnPoints = _spawnPointsParent.GetComponentsInChildren<Transform>(false)
				.Where(t => t != _spawnPointsParent.transform).ToArray();
			_binder.InvokeEvent(ESpawnPointProviderBarrelsLogicUnit.GetSpawnPoints, _spawnPoints);
		}

		public void OnDestroy()
		{
			// _binder is still null if BinderInitialize never ran.
			if (_binder == null)
			{
				return;
			}

			_binder.Dispose();
		}
	}
}
