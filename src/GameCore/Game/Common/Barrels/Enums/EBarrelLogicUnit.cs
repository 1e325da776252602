/*
 * Names the logic units of a barrel, from explosion and hits to despawning.
 */
namespace GameCore.Game.Common.Barrels.Enums
{
    public enum EBarrelLogicUnit
    {
        Explode,
        SetPosition,
        Hit,
        DespawnFromView,
        Despawn
    }
}
