/*
 * Names the camera controller kinds that the switcher uses as keys, with None first.
 */
namespace GameCore.Game.Common.CameraControllerSwitcher.Enums
{
    public enum ECameraControllerType
    {
        None,
        FirstPerson,
        ThirdPerson,
        Airplane,
        Following,
        Dialogues,
    }
}
