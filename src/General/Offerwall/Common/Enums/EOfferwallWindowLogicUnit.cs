/*
 * IOfferwallWindowController implements ILogic over this enum, so these are its logic unit keys.
 */
namespace General.Offerwall.Common.Enums
{
    public enum EOfferwallWindowLogicUnit
    {
        Show,
        Close,

        ButtonSelectPress,
        ButtonClosePress
    }
}
