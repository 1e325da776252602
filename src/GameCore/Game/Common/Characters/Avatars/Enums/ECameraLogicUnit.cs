/*
 * Names the logic units of the avatar camera controller: aim, rotation, parent, update state,
 * field of view, offsets, the ShotUp effect, angle clamp and clip planes.
 */
namespace GameCore.Game.Common.Characters.Avatars.Enums
{
    public enum ECameraLogicUnit
    {
        SetAimDirection,
        SetRotation,
        SetCameraParent,
        SetLateUpdateState,
        SetFovParams,
        SetCameraOffsets,
        ShotUp,
        GetCameraOffsetsFromView,
        SetCameraNear,
        SetCameraAngleClamp,
        SetCameraFar
    }
}
