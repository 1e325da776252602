/*
 * Progress bar logic contract: binder logic that also gets per-frame updates and a start call.
 */
using Engine.Entities.SceneLoadProgressBar.Enums;
using Engine.Extensions.Unity.Interfaces;
using Engine.LBV.Interfaces;

namespace Engine.Entities.SceneLoadProgressBar.Interfaces
{
	public interface ISceneLoadProgressBarController : ILogic<EProgressBarLogicUnit>, IUpdatable
	{
		#region Methods

		void Initialization();

		#endregion
	}
}
