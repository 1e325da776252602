/*
 * Anything stepped once per update with the elapsed delta time.
 */
namespace Engine.Extensions.Unity.Interfaces
{
	public interface IUpdatable
	{
		#region Methods

		void CustomUpdate(float deltaTime);

		#endregion
	}
}
