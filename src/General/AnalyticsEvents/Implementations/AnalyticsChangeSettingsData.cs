/*
 * Holds the old and new values of the user settings around a settings change, so an analytics
 * event can report what changed.
 */
namespace General.AnalyticsEvents.Implementations
{
    public class AnalyticsChangeSettingsData
    {
        public AnalyticsChangeSettingsData()
        {

        }

        public float NewMusicVolume { get; set; }
        public float NewSoundsVolume { get; set; }

        public float OldMusicVolume { get; set; }
        public float OldSoundsVolume { get; set; }
        
        public string NewControls { get; set; }
        public string NewLanguage { get; set; }
        public string NewNick { get; set; }
        public string NewServer { get; set; }
        public string NewQualitySettings { get; set; }

        public string OldQualitySettings { get; set; }
        public string OldControls { get; set; }
        public string OldLanguage { get; set; }
        public string OldNick { get; set; }
        public string OldServer { get; set; }

        /// <summary>
        /// True when any pair differs. Strings compare by value and volumes by exact float
        /// equality: old music 0.5 and new music 0.5, with everything else equal, gives false.
        /// </summary>
        public bool WasChanged => 
                OldNick != NewNick || 
                OldLanguage != NewLanguage || 
                OldServer != NewServer || 
                OldControls != NewControls ||
                OldMusicVolume != NewMusicVolume || 
                OldSoundsVolume != NewSoundsVolume || 
                OldQualitySettings != NewQualitySettings;
    }
}
