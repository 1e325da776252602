/*
 * Moves the camera in a short walk from a spawn point. Play sets the camera's rotation and
 * position through the binder, asks the view for its direction and starts a timed coroutine. Each
 * CustomUpdate then places the camera on the ray from the spawn position along that direction and
 * sends a small fixed y-axis rotation. After TimeWalking seconds onComplited runs. Movement
 * continues until Stop clears the flag and resets rotation to identity.
 */
using System.Collections;
using Engine.Extensions.Unity.Interfaces;
using Engine.Extensions.Unity.UnityApi.Interfaces;
using Engine.LBV.Interfaces;
using GameCore.Game.Common.WalkingCamera.Enums;
using GameCore.Game.Common.WalkingCamera.Interfaces;
using UnityEngine;
using Zenject;

namespace GameCore.Game.Common.WalkingCamera.Controllers
{
	public class WalkingCameraController : IWalkingCamera, ILogic<EWalkingCameraLogicUnit>, IUpdatable
	{
		#region Const Members

		/// <summary>
		/// Seconds before onComplited is invoked.
		/// </summary>
		private const float TimeWalking = 1;
		/// <summary>
		/// Upper bound of the random starting distance along the ray.
		/// </summary>
		private const float RangeStartTime = 25;
		/// <summary>
		/// Bound for the random y-axis rotation sent on every frame.
		/// </summary>
		private const float RangeRotation = 0.02f;
		private const float Speed = 1;

		#endregion
		
		private readonly IUnityAPI _unityAPI;

		private bool _isPlaying = false;
		private float _counterTime = 0;
		private Ray _ray;
		private Vector3 _rotate;

		private IBinder<EWalkingCameraLogicUnit> _binder;

		public WalkingCameraController(IUnityAPI unityAPI)
		{
			_unityAPI = unityAPI;

			_ray = new Ray();
		}
		
		public void BinderInitialize(IBinder<EWalkingCameraLogicUnit> binder)
		{
			_binder = binder;
			_binder.AddListenerVector3(EWalkingCameraLogicUnit.GetDirectionFromView, GetDirectionFromView);
		}

		private void GetDirectionFromView(Vector3 direction)
		{
			// Set when the view answers GetDirection; Unity's Ray normalizes the assigned
			// direction.
			_ray.direction = direction;
		}

		public void Play(SpawnPointInfo pointInfo, System.Action onComplited)
		{
			// Float Random.Range includes both bounds, so the walk starts anywhere from 0 to 25
			// units along the ray.
			_counterTime = Random.Range(0, RangeStartTime);
			_rotate = Vector3.up * Random.Range(-RangeRotation, RangeRotation);
			_ray.origin = pointInfo.Position;

			_binder.InvokeEvent(EWalkingCameraLogicUnit.SetRotation, pointInfo.Rotation);
			_binder.InvokeEvent(EWalkingCameraLogicUnit.SetPosition, pointInfo.Position);
			_binder.InvokeEvent(EWalkingCameraLogicUnit.GetDirection);

			_isPlaying = true;
			// The callback does not stop movement; _isPlaying stays true until Stop.
			_unityAPI.StartCoroutineDelegate(WaitPause(TimeWalking, onComplited));
		}

		public void Stop()
		{
			_isPlaying = false;
			_binder.InvokeEvent(EWalkingCameraLogicUnit.SetRotation, Quaternion.identity);
		}

		public void CustomUpdate(float deltaTime)
		{
			if (!_isPlaying)
			{
				return;
			}

			// With _counterTime 10 and deltaTime 0.02, the counter becomes 10.02 and the camera
			// sits at origin + direction * 10.02.
			_counterTime += deltaTime * Speed;

			var pos = _ray.GetPoint(_counterTime);
			
			_binder.InvokeEvent(EWalkingCameraLogicUnit.SetPosition, pos);
			// The same random _rotate is sent on every frame of the walk.
			_binder.InvokeEvent(EWalkingCameraLogicUnit.Rotate, _rotate);
		}

		private IEnumerator WaitPause(float seconds, System.Action onComplited)
		{
			yield return new WaitForSeconds(seconds);
			
			onComplited?.Invoke();
		}
	}
}
