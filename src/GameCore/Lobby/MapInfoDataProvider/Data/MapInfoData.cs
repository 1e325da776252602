/*
 * Plain data holder filled from one entry of the map info JSON, whose Key must name an EMapType
 * value.
 */
namespace GameCore.Lobby.MapInfoDataProvider.Data
{
    public class MapInfoData
    {
        public MapInfoData()
        {
        }

        public string Key { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string IconName { get; set; }
        public string SkyboxName { get; set; }
        public bool Enabled { get; set;  }
    }
}
