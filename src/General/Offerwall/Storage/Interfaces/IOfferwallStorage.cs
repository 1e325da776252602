/*
 * Holds per-offer show flags by int id and the launch number and total time of the last show;
 * changes are persisted through an explicit Save.
 */
namespace General.Offerwall.Storage.Interfaces
{
    #region

    #endregion

    public interface IOfferwallStorage
    {
        int LastNumberLaunch { get; }

        int LastTotalTime { get; }

        void Initialize();

        bool GetOfferShowState(int id);

        void SetOfferShowState(int id, bool state);

        void SetLastShow(int numberLaunch, int totalTime);

        void Save();
    }
}
