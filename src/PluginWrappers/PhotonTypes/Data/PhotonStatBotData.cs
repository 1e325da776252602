/*
 * Holds a bot id with its kill, death and assist counts.
 */
namespace PluginWrappers.PhotonTypes.Data
{
    public class PhotonStatBotData
    {
        public int Id { get; set; }
        public int Kills { get; set; }
        public int Deaths { get; set; }
        public int Assists { get; set; }
    }
}
