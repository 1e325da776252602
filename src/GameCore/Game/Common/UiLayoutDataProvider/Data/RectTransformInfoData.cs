/*
 * Holds one HUD element's RectTransform values as strings for UiLayoutDataProvider to parse.
 */
namespace GameCore.Game.Common.UiLayoutDataProvider.Data
{
	public class RectTransformInfoData
	{
		public string AnchoredPosition;
		public string SizeDelta;
		public string AnchorMin;
		public string AnchorMax;
	}
}
