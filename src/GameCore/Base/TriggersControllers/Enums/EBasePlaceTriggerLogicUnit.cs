/*
 * Names the logic units for base place triggers: entering and leaving a trigger.
 */
namespace GameCore.Base.TriggersControllers.Enums
{
    public enum EBasePlaceTriggerLogicUnit
    {
        OnTriggerEnter,
        OnTriggerExit,
    }
}
