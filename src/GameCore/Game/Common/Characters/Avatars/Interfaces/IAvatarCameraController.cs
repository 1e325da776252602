/*
 * Declares the avatar camera. Besides the base camera settings, it takes aim input, rotation and
 * offsets that can be read back. It also takes a field-of-view state, the ShotUp effect and an
 * angle clamp, and can hold a lock target.
 */
using Engine.LBV.Interfaces;
using GameCore.Game.Characters.Bots.TargetLock.Interfaces;
using GameCore.Game.Common.CameraControllerSwitcher.Interfaces;
using GameCore.Game.Common.Characters.Avatars.Enums;
using UnityEngine;

namespace GameCore.Game.Common.Characters.Avatars.Interfaces
{
    public interface IAvatarCameraController : ICameraController, ILogic<ECameraLogicUnit>, IHaveLockTarget
    {
        Vector3 GetCameraOffsets();
        void SetAimDirection(Vector2 direction);
        void SetRotation(Vector3 rotation);
        void SetCameraOffsets(Vector3 offsets);
        void SetFovState(ECameraFovState fovState);
        void ShotUp();
        void SetCameraAngleClamp(Vector2 cameraAirdropAngleClamp);
    }
}
