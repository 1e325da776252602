namespace General.ABTests.Interfaces
{
    #region

    #endregion

    /// <summary>
    ///     Get A/B tests data from asset inside game.
    /// </summary>
    public interface IABTestsInternalDataProvider : IABTestsDataProvider
    {
        /// <summary>
        /// Takes an asset path, while the external variant loads with no arguments.
        /// </summary>
        void LoadData(string jsonAssetPath);
    }
}
