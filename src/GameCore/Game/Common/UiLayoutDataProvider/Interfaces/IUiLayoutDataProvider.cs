/*
 * Loads layout data from a JSON path string and switches between EGameUiLayoutMode values.
 */
using GameCore.Game.Common.Enums;

namespace GameCore.Game.Common.UiLayoutDataProvider.Interfaces
{
    public interface IUiLayoutDataProvider
    {
        void LoadData(string jsonCommonPath);
        void SelectMode(EGameUiLayoutMode layoutMode);
    }
}
