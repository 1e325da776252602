/*
 * Declares a camera shaker whose Shake call takes a duration.
 */
using Engine.LBV.Interfaces;
using GameCore.Game.Common.CameraShaker.Enums;

namespace GameCore.Game.Common.CameraShaker.Interfaces
{
    public interface ICameraShaker : ILogic<ECameraShakerLogicUnit>
    {
        void Shake(float duration);
    }
}
