/*
 * Scene loading contract keyed by an enum: immediate or async loads, stopping, and load state and
 * progress.
 */
namespace Engine.Extensions.SceneNavigation.Interfaces
{
	public interface ISceneNavigation<T>
		where T : struct
	{
		#region Properties

		bool IsLoading { get; }

		float LoadingProgress { get; }

		#endregion

		#region Methods

		void LoadScene(T scene);

		void LoadSceneAsync(T scene);

		void StopLoadScene();

		#endregion
	}
}
