/*
 * Answers the walking-camera controller's GetSpawnPoints request. It sends the transforms under
 * the serialized parent back on GetSpawnPointsFromView, which is the key
 * SpawnPointProviderWalkingCameraController listens on. The list is built on the first request and
 * reused after that.
 */
using System.Linq;
using Engine.LBV.Interfaces;
using GameCore.Game.Common.SpawnPoints.Enums;
using UnityEngine;

namespace GameCore.Game.Common.SpawnPoints.Views
{
	public class SpawnPointProviderWalkingCameraView : MonoBehaviour,
		IView<ESpawnPointProviderWalkingCameraLogicUnit>
	{
		#region Component Members

		[SerializeField]
		private Transform _spawnPointsParent;

		#endregion

		private Transform[] _spawnPoints;

		private IBinder<ESpawnPointProviderWalkingCameraLogicUnit> _binder;

		public void BinderInitialize(IBinder<ESpawnPointProviderWalkingCameraLogicUnit> binder)
		{
			_binder = binder;
			_binder.AddListenerObject(ESpawnPointProviderWalkingCameraLogicUnit.GetSpawnPoints,
				GetSpawnPoints);
		}

		private void GetSpawnPoints(object someObject)
		{
			// Collected once and cached; later requests resend the same array even if children
			// were added or removed.
			if (_spawnPoints == null)
			{
				// The parameterless overload skips inactive children.
				_spawnPoints = _spawnPointsParent.GetComponentsInChildren<Transform>().Where(
						t => t != _spawnPointsParent.transform
					)
					.ToArray();
			}

			_binder.InvokeEvent(ESpawnPointProviderWalkingCameraLogicUnit.GetSpawnPointsFromView,
				_spawnPoints);
		}

		public void OnDestroy()
		{
			if (_binder == null)
			{
				return;
			}

			_binder.Dispose();
		}
	}
}
