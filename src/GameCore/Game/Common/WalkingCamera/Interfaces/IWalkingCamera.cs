/*
 * Per-frame walking camera. Play starts it from a SpawnPointInfo together with a completion
 * Action, and Stop halts it.
 */
using Engine.Extensions.Unity.Interfaces;
using Engine.LBV.Interfaces;
using GameCore.Game.Common.WalkingCamera.Enums;
using System;

namespace GameCore.Game.Common.WalkingCamera.Interfaces
{
    public interface IWalkingCamera :
        ILogic<EWalkingCameraLogicUnit>,
        IUpdatable
    {
        void Play(SpawnPointInfo pointInfo, Action onComplited);
        void Stop();
    }
}
