/*
 * Same shape as IWindowControllerBuilder: one void Build method.
 */
namespace General.Interfaces.EntitiesBuilders
{
    public interface IWindowFSMBuilder
    {
        void Build();
    }
}
