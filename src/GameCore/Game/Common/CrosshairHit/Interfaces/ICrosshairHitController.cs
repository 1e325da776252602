/*
 * An updatable controller with an initializer and a call that shows the hit crosshair.
 */
using Engine.Extensions.Unity.Interfaces;

namespace GameCore.Game.Common.CrosshairHit.Interfaces
{
	public interface ICrosshairHitController : IUpdatable
	{
		void Inititalize();
		void ShowHitCrosshair();
	}
}
