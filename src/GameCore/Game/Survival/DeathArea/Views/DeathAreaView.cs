/*
 * Unity component that shows, hides, scales and moves the death-area object in response to binder
 * events keyed by EDeathAreaLogicUnit. BinderInitialize registers the handlers, so it must run
 * before any event can reach this view. A GetPositionFromLogic request is answered by raising
 * SetPositionFromView with the object's world position. The binder is disposed when the component
 * is destroyed.
 */
using Engine.LBV.Interfaces;
using GameCore.Game.Survival.DeathArea.Enums;
using UnityEngine;

namespace GameCore.Game.Survival.DeathArea.Views
{
	public class DeathAreaView : MonoBehaviour, IView<EDeathAreaLogicUnit>
	{
		[SerializeField] private GameObject _areaObject;

		private IBinder<EDeathAreaLogicUnit> _binder;

		public void BinderInitialize(IBinder<EDeathAreaLogicUnit> binder)
		{
			_binder = binder;

			_binder.AddListenerObject(EDeathAreaLogicUnit.Show, Show);
			_binder.AddListenerObject(EDeathAreaLogicUnit.Hide, Hide);
			_binder.AddListenerObject(EDeathAreaLogicUnit.GetPositionFromLogic, GetPosition);
			_binder.AddListenerObject(EDeathAreaLogicUnit.SetSize, SetSize);
			_binder.AddListenerVector3(EDeathAreaLogicUnit.SetPosition, SetPosition);
		}

		private void Show(object someObject)
		{
			// The payload must be a boxed float. A boxed int or double would throw
			// InvalidCastException when unboxed.
			float size = (float)someObject;
			_areaObject.transform.localScale = new Vector3(size, size, size);
			_areaObject.SetActive(true);
		}

		private void Hide(object someObject)
		{
			_areaObject.SetActive(false);
		}

		private void SetSize(object someObject)
		{
			float size = (float)someObject;
			_areaObject.transform.localScale = new Vector3(size, size, size);
		}
		
		private void SetPosition(Vector3 position)
		{
			_areaObject.transform.position = position;
		}

		private void GetPosition(object someObject)
		{
			_binder.InvokeEvent(EDeathAreaLogicUnit.SetPositionFromView, _areaObject.transform.position);
		}

		public void OnDestroy()
		{
			_binder?.Dispose();
		}
	}
}
