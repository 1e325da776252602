/*
 * Entry describing one camera view filter preset.
 */
namespace General.ViewFilterDataProvider.Data
{
    public class ViewFilterData
    {
        public int PresetIndex { get; set; }
        public string PresetName { get; set; }
        public string IconPath { get; set; }
    }
}
