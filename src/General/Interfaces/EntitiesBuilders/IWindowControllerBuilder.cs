/*
 * Builder contract with a single parameterless Build method that returns nothing.
 */
namespace General.Interfaces.EntitiesBuilders
{
    public interface IWindowControllerBuilder
    {
        void Build();
    }
}
