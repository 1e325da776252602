/*
 * Logic units for decals: adding a new decal and destroying one by its view.
 */
namespace GameCore.Game.Common.Characters.Decals.Enums
{
	public enum EDecalLogicUnit
	{
		AddNewDecal,
		DestroyByView
	}
}
