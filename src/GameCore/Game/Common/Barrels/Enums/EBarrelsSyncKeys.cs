/*
 * Defines byte-sized keys for barrel sync data: position and bullet owner id.
 */
namespace GameCore.Game.Common.Barrels.Enums
{
    public enum EBarrelsSyncKeys : byte
    {
        Position,
        BulletOwnerId,
    }
}
