/*
 * Contract with one parameterless Load method that returns SharedData.
 */
namespace GameCore.Shared.Interfaces
{
    public interface ISharedDataLoader
    {
        SharedData Load();
    }
}
