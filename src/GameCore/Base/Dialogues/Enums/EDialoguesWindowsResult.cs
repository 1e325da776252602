/*
 * Lists the results a dialogues window reports to subscribers; closing is the only one.
 */
namespace GameCore.Base.Dialogues.Enums
{
    public enum EDialoguesWindowsResult
    {
        OnClose,
    }
}
