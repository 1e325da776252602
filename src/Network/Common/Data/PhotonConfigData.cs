/*
 * Config that PhotonConnector.Configure reads from JSON; GameVersion keeps "1.0" unless the JSON
 * sets it.
 */
namespace Network.Common.Data
{
    public class PhotonConfigData
    {
        public string GameVersion = "1.0";
    }
}
