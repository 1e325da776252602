/*
 * Pairs a bot id with a single boolean flag.
 */
namespace PluginWrappers.PhotonTypes.Data
{
    public class PhotonBoolBotData
    {
        public int Id { get; set; }
        public bool Boolean { get; set; }
    }
}
