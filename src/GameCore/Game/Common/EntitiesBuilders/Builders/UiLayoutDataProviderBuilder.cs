/*
 * Keeps the UI layout provider on the layout mode stored in shared data, reapplying it on each
 * shared data change.
 */
using GameCore.Game.Common.UiLayoutDataProvider.Interfaces;
using GameCore.Shared;

namespace GameCore.Game.Common.EntitiesBuilders.Builders
{
    public class UiLayoutDataProviderBuilder : Interfaces.IUiLayoutDataProviderBuilder, System.IDisposable
    {
        private SharedData _sharedData;
        private IUiLayoutDataProvider _uiLayoutDataProvider;

        public UiLayoutDataProviderBuilder(SharedData sharedData, IUiLayoutDataProvider uiLayoutDataProvider)
        {
            _sharedData = sharedData;
            _uiLayoutDataProvider = uiLayoutDataProvider;
        }

        public void Build()
        {
            _sharedData.OnChange += OnChangeSharedData;
            // Called once right away so the current mode is applied without waiting for a change
            // event.
            OnChangeSharedData();
        }

        private void OnChangeSharedData()
        {
            _uiLayoutDataProvider.SelectMode(_sharedData.GameUiLayoutMode);
        }

        /// <summary>
        /// Removes the subscription so shared data changes no longer reach the provider.
        /// </summary>
        public void Dispose()
        {
            _sharedData.OnChange -= OnChangeSharedData;
        }
    }
}
