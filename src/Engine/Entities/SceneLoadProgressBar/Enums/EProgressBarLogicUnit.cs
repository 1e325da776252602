/*
 * Event keys passed between the progress bar logic and its view.
 */
namespace Engine.Entities.SceneLoadProgressBar.Enums
{
	public enum EProgressBarLogicUnit
	{
		Show,
		SetProgress
	}
}
