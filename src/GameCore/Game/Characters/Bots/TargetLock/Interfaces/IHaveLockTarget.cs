/*
 * Marks types that accept a lock target through SetLockTarget.
 */
namespace GameCore.Game.Characters.Bots.TargetLock.Interfaces
{
    public interface IHaveLockTarget
    {
        void SetLockTarget(ILockTarget lockTarget);
    }
}
