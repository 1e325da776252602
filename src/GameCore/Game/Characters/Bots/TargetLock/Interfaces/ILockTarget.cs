/*
 * Declares an updatable lock target with a position and a settable UnlockMagniture value.
 */
using Engine.Extensions.Unity.Interfaces;
using UnityEngine;

namespace GameCore.Game.Characters.Bots.TargetLock.Interfaces
{
    public interface ILockTarget : IUpdatable
    {
        Vector3 Position { get; }
        float UnlockMagniture { get; set; }
    }
}
