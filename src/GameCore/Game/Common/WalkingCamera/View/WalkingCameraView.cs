/*
 * Applies binder commands to this object's transform: absolute rotation and position, incremental
 * rotation, and a direction query. The query is answered by raising GetDirectionFromView with the
 * current forward vector. OnDestroy disposes the binder.
 */
using Engine.LBV.Interfaces;
using GameCore.Game.Common.WalkingCamera.Enums;
using UnityEngine;

namespace GameCore.Game.Common.WalkingCamera.View
{
	public class WalkingCameraView : MonoBehaviour, IView<EWalkingCameraLogicUnit>
	{
		private IBinder<EWalkingCameraLogicUnit> _binder;

		public void BinderInitialize(IBinder<EWalkingCameraLogicUnit> binder)
		{
			_binder = binder;
			_binder.AddListenerObject(EWalkingCameraLogicUnit.SetRotation, SetRotation);
			_binder.AddListenerVector3(EWalkingCameraLogicUnit.SetPosition, SetPosition);
			_binder.AddListenerObject(EWalkingCameraLogicUnit.GetDirection, GetDirection);
			_binder.AddListenerVector3(EWalkingCameraLogicUnit.Rotate, Rotate);
		}

		private void SetRotation(object someObject)
		{
			// Accepts a Quaternion or Euler angles in a Vector3; any other payload is ignored.
			if (someObject is Quaternion rotation)
				transform.rotation = rotation;
			else if (someObject is Vector3 eulerAngles)
				transform.rotation = Quaternion.Euler(eulerAngles);
		}

		private void SetPosition(Vector3 position)
		{
			transform.position = position;
		}

		private void GetDirection(object someObject)
		{
			_binder.InvokeEvent(EWalkingCameraLogicUnit.GetDirectionFromView, transform.forward);
		}

		private void Rotate(Vector3 eulers)
		{
			// Transform.Rotate defaults to local space, so e.g. (0, 90, 0) turns 90 degrees about
			// the object's own up axis.
			transform.Rotate(eulers);
		}

		public void OnDestroy()
		{
			_binder?.Dispose();
		}
	}
}
