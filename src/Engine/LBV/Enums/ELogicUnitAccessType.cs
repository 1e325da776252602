/*
 * Access kinds a logic unit can carry: Logic, View, or All.
 */
namespace Engine.LBV.Enums
{
	public enum ELogicUnitAccessType
	{
		Logic,
		View,
		All
	}
}
