/*
 * Declares the disposable avatar controller. It takes move and aim axis input and sets rotation,
 * collision, visibility, flashing time, walk audio and a direction calibration value. It also
 * jumps with a callback and can hold a lock target.
 */
using System;
using Engine.LBV.Interfaces;
using GameCore.Game.Common.Characters.Avatars.Enums;
using GameCore.Game.Characters.Bots.TargetLock.Interfaces;
using UnityEngine;

namespace GameCore.Game.Common.Characters.Avatars.Interfaces
{
    public interface IAvatarController : ILogic<EAvatarLogicUnit>, IHaveLockTarget, IDisposable
    {
        void SetRotation(Vector3 rotation);
        void SetCollisionState(bool collisionState);
        void SetVisible(bool state);
        void SetFlashing(float flashingTime);
        void SetMoveUpdateState(bool state);
        void SetDirectionCalibrationValue(float value);
        void SetWalkAudioState(bool state);
        void Jump(Action onJumped);
        void InputMoveAxis(Vector2 direction);
        void InputAimAxis(Vector2 direction);
    }
}
