/*
 * The single logic unit of the damage indicator: showing a hit.
 */
namespace GameCore.Game.Common.DamageIndicator.Enums
{
	public enum EDamageIndicatorLogicUnit
	{
		ShowHit
	}
}
