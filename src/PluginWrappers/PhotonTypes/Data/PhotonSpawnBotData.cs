/*
 * Pairs a bot id with one Vector3 position.
 */
using UnityEngine;

namespace PluginWrappers.PhotonTypes.Data
{
    public class PhotonSpawnBotData
    {
        public int Id { get; set; }
        public Vector3 Position { get; set; }
    }
}
