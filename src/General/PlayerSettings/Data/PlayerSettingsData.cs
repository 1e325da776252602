/*
 * Plain snapshot of player settings filled from SharedData by PlayerSettingsDataProvider.
 */
namespace General.PlayerSettings.Data
{
    public class PlayerSettingsData
    {
        public string Nickname { get; set; }
        public string SkinName { get; set; }
        public float MusicVolume { get; set; }
        public float SoundVolume { get; set; }
        public CloudRegionCode PreferredRegion { get; set; }
        public int ViewFilterPreset { get; set; }
    }
}
