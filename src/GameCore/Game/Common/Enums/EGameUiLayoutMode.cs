/*
 * UI layout modes: the default layout and an alternate one.
 */
namespace GameCore.Game.Common.Enums
{
	public enum EGameUiLayoutMode
	{
		UiLayoutDefault,
		UiLayoutAlternate
	}
}
