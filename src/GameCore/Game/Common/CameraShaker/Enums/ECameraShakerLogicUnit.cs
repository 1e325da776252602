/*
 * Names the single logic unit of the camera shaker: triggering a shake.
 */
namespace GameCore.Game.Common.CameraShaker.Enums
{
    public enum ECameraShakerLogicUnit
    {
        Shake,
    }
}
