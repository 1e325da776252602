/*
 * Names the logic units of the dialogue camera, from targeting and flight to field of view.
 */
namespace GameCore.Base.DialoguesCamera.Enums
{
    public enum EDialoguesCameraLogcUnit
    {
        SetTargetTransform,
        FlightAnimate,
        Break,
        SetFlightingSpeed,
        OnAnimateComplited,
        SetFieldOfView,
    }
}
