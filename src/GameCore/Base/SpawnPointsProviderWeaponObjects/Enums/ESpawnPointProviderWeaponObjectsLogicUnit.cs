/*
 * Names the single logic unit of the weapon-object spawn point provider: fetching its spawn
 * points.
 */
namespace GameCore.Base.SpawnPointsProviderWeaponObjects.Enums
{
    public enum ESpawnPointProviderWeaponObjectsLogicUnit
    {
        GetSpawnPoints,
    }
}
