/*
 * Carries a bot id with start and finish Vector3 positions, nothing more.
 */
using UnityEngine;

namespace PluginWrappers.PhotonTypes.Data
{
    public class PhotonAirdropBotData
    {
        public int Id { get; set; }
        public Vector3 StartPosition { get; set; }
        public Vector3 FinishPosition { get; set; }
    }
}
