/*
 * LoadData comes with an OnLoaded event and IsLoaded and IsLoadFail flags, the same members as the
 * external A/B test provider.
 */
using System;

namespace General.Offerwall.Storage.Interfaces
{
    #region

    #endregion

    public interface IOfferwallExternalDataProvider : IOfferwallDataProvider, IDisposable
    {
        event Action OnLoaded;
        bool IsLoaded { get; }
        bool IsLoadFail { get; }
        void LoadData();
    }
}
