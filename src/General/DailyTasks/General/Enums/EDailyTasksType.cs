/*
 * Values are implicit from 0 in declaration order, so DealDamage is 0 and
 * RecoverHpWithAidKitsInBatlleRoyale is 17. Inserting or reordering a member shifts every later
 * value. IDailyTasksProgressStorage.AddProgress adds progress by these types.
 */
namespace General.DailyTasks.General.Enums
{
    /// <summary>
    /// Список всех типов ежедневных заданий.
    /// </summary>
    public enum EDailyTasksType
    {
        DealDamage,

        HitTheTopInBattleRoyale,

        HitTheTopInDeatmatch,

        KillEnemiesInBattleRoyale,

        KillEnemiesInDeatmatch,

        KillEnemiesWitchSniperRifleInBatlleRoyale,

        KillEnemiesWithMashineGunInBatlleRoyale,

        KillEnemiesWithMelee,

        KillEnemiesWithPistolsInBatlleRoyale,

        KillEnemiesWithRifleInBatlleRoyale,

        KillEnemiesWithShotgunInBatlleRoyale,

        KillEnemiesWithSubmashineGunInBatlleRoyale,

        MakeHeadshots,

        OpenPlayerDropItem,

        OpenStartDropItem,

        PlayBattleRoyale,

        PlayDeatmatch,

        RecoverHpWithAidKitsInBatlleRoyale
    }
}
