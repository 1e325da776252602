/*
 * Loads view filter presets from a JSON path, then returns one preset by its index or all of them.
 */
using General.ViewFilterDataProvider.Data;

namespace General.ViewFilterDataProvider.Interfaces {
    public interface IViewFilterDataProvider {
        void LoadData(string jsonPath);
        ViewFilterData GetFilterData(int presetIndex);
        System.Collections.Generic.IEnumerable<ViewFilterData> GetAllData();
    }
}
