/*
 * Names the logic units that a dialogues controller exposes through its ILogic base.
 */
namespace GameCore.Base.Dialogues.Enums
{
    public enum EDialoguesLogicUnit
    {
        Show,
        Hide,
        SetReplica,
        OnChoiceClick,
        Clear,
    }
}
