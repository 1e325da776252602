/*
 * Bool state contract with push, pop, a current-state view and cleanup.
 */
namespace General.BoolStateQueue.Interfaces
{
    #region

    #endregion

    public interface IBoolStateStack
    {
        bool CurrentState { get; }

        void Push(bool state);

        bool Pop();

        void CleanUp();
    }
}
