/*
 * Declares an updatable target-lock controller that takes aim-axis input and can reset its target.
 */
using Engine.Extensions.Unity.Interfaces;
using Engine.LBV.Interfaces;
using GameCore.Game.Characters.Bots.TargetLock.Enums;
using UnityEngine;

namespace GameCore.Game.Characters.Bots.TargetLock.Interfaces
{
    public interface ILockTargetController : ILogic<ELockTargetLogicUnit>, IUpdatable
    {
        void SetInputAimAxis(Vector2 direction);
        void ResetTarget();
    }
}
