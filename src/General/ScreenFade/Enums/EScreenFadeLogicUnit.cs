/*
 * IScreenFadeController implements ILogic over this enum, so this is its only logic unit key.
 */
namespace General.ScreenFade.Enums
{
    public enum EScreenFadeLogicUnit
    {
        SetFadeValue
    }
}
