using System;

namespace General.ABTests.Interfaces
{
    #region

    #endregion

    /// <summary>
    /// Get A/B tests data from external server by net request.
    /// </summary>
    public interface IABTestsExternalDataProvider : IABTestsDataProvider, IDisposable
    {
        event Action OnLoaded;

        /// <summary>
        /// Load has two outcome flags, so check IsLoadFail too, not only IsLoaded.
        /// </summary>
        bool IsLoaded { get; }

        bool IsLoadFail { get; }

        void LoadData();
    }
}
