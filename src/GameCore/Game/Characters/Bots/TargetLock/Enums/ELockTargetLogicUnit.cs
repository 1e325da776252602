/*
 * Names the logic units of target locking: a found target and a search among players.
 */
namespace GameCore.Game.Characters.Bots.TargetLock.Enums
{
    public enum ELockTargetLogicUnit
    {
        FindedTarget,
        FindTargetFromPlayers,
    }
}
