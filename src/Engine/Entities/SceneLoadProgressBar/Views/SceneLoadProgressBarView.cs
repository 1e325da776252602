/*
 * Unity view that listens on the binder for Show and SetProgress. Show activates its GameObject,
 * and SetProgress sets the fill image's fill amount from the sent value, clamped to the 0 to 1
 * range.
 */
using Engine.Entities.SceneLoadProgressBar.Enums;
using Engine.LBV.Interfaces;
using UnityEngine;
using UnityEngine.UI;

namespace Engine.Entities.SceneLoadProgressBar.Views
{
	public class SceneLoadProgressBarView : MonoBehaviour, IView<EProgressBarLogicUnit>
	{
		#region Serialize fields

		[SerializeField] private Image _fillImage;

		#endregion

		#region Private fields

		private IBinder<EProgressBarLogicUnit> _binder;

		#endregion

		#region IView impl

		public void BinderInitialize(IBinder<EProgressBarLogicUnit> binder)
		{
			_binder = binder;
			_binder.AddListenerObject(EProgressBarLogicUnit.Show, Show);
			_binder.AddListenerObject(EProgressBarLogicUnit.SetProgress, SetProgress);
		}

		#endregion

		#region Private methods

		private void Show(object someObject)
		{
			gameObject.SetActive(true);
		}

		private void SetProgress(object progress)
		{
			if (_fillImage != null)
				_fillImage.fillAmount = Mathf.Clamp01((float)progress);
		}

		private void OnDestroy()
		{
			_binder?.Dispose();
		}

		#endregion
	}
}
