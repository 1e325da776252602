/*
 * Drives a loading bar from the scene navigator's progress. Once a binder is supplied,
 * Initialization raises Show and pushes the current progress, and each CustomUpdate pushes it
 * again while active. A SetProgress event is raised only when the value differs from the last one
 * sent, so the view is not updated every frame for an unchanged value.
 */
using Engine.Entities.SceneLoadProgressBar.Enums;
using Engine.Entities.SceneLoadProgressBar.Interfaces;
using Engine.Extensions.SceneNavigation.Interfaces;
using Engine.LBV.Interfaces;

namespace Engine.Entities.SceneLoadProgressBar.Controllers
{
	public class SceneLoadProgressBarController<T> : ISceneLoadProgressBarController
		where T : struct
	{
		#region Private fields

		private readonly ISceneNavigation<T> _sceneNavigation;

		private IBinder<EProgressBarLogicUnit> _binder;
		private bool _isActive;
		/// <summary>
		/// Starts at -1, outside the 0 to 1 progress range, so the first push after Initialization
		/// is not skipped as unchanged.
		/// </summary>
		private float _shownProgress = -1f;

		#endregion

		#region Public constructors

		public SceneLoadProgressBarController(ISceneNavigation<T> sceneNavigation)
		{
			_sceneNavigation = sceneNavigation;
		}

		#endregion

		#region ISceneLoadProgressBarController impl

		public void BinderInitialize(IBinder<EProgressBarLogicUnit> binder)
		{
			_binder = binder;
		}

		public virtual void Initialization()
		{
			_isActive = true;
			_shownProgress = -1f;

			_binder?.InvokeEvent(EProgressBarLogicUnit.Show);
			PushProgress();
		}

		public void CustomUpdate(float deltaTime)
		{
			if (_isActive)
				PushProgress();
		}

		#endregion

		#region Private methods

		private void PushProgress()
		{
			var progress = _sceneNavigation.LoadingProgress;

			// With no binder nothing is sent and _shownProgress is left alone, so the value still
			// goes out once a binder is set.
			if (_binder == null || progress == _shownProgress)
				return;

			_shownProgress = progress;
			_binder.InvokeEvent(EProgressBarLogicUnit.SetProgress, progress);
		}

		#endregion
	}
}
