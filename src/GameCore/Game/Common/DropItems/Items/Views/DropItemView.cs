/*
 * Unity view of a drop item. It moves to the position the item sends, keeps the item once Build
 * hands it over, and destroys its GameObject when the item is destroyed. The binder is disposed
 * when the object is destroyed.
 */
using Engine.LBV.Interfaces;
using GameCore.Game.Common.DropItems.Items.Enums;
using GameCore.Game.Common.DropItems.Items.Interfaces;
using UnityEngine;

namespace GameCore.Game.Common.DropItems.Items.Views
{
	public class DropItemView : MonoBehaviour, IView<EDropItemLogicUnit>
	{
		private IBinder<EDropItemLogicUnit> _binder;

		/// <summary>
		/// Null until SetDropItemToView runs, and set to null if the payload is not an IDropItem.
		/// </summary>
		public virtual IDropItem DropItem { get; set; }

		public void BinderInitialize(IBinder<EDropItemLogicUnit> binder)
		{
			_binder = binder;

			_binder.AddListenerVector3(EDropItemLogicUnit.SetPosition, SetPosition);
			_binder.AddListenerObject(EDropItemLogicUnit.SetDropItemToView, SetDropItemToView);
			_binder.AddListenerObject(EDropItemLogicUnit.Destroy, DestroyView);
		}

		private void SetPosition(Vector3 position)
		{
			transform.position = position;
		}

		private void SetDropItemToView(object someObject)
		{
			DropItem = someObject as IDropItem;
		}

		private void DestroyView(object someObject)
		{
			// Destroying the GameObject also triggers OnDestroy below, which disposes the binder.
			Destroy(gameObject);
		}

		public void OnDestroy()
		{
			_binder?.Dispose();
		}
	}
}
