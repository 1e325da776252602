/*
 * Names the two dialogue actions: moving to the next step or quitting.
 */
namespace GameCore.Base.Dialogues.Enums
{
    public enum EDialogActionType
    {
        Next,
        Quit,
    }
}
