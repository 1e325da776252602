/*
 * Declares a builder for base place triggers with a single parameterless Build step.
 */
namespace GameCore.Base.EntitiesBuilders.Interfaces
{
    public interface IBasePlaceTriggerBuilder
    {
        void Build();
    }
}
