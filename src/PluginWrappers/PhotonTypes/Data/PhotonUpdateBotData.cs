/*
 * Pairs a bot id with an hp value and a position.
 */
using UnityEngine;

namespace PluginWrappers.PhotonTypes.Data
{
    public class PhotonUpdateBotData
    {
        public int Id { get; set; }
        public int Hp { get; set; }
        public Vector3 Position { get; set; }
    }
}
