/*
 * Plain data for one bot: its ID, its AI state and the world position it moves toward.
 */
using GameCore.Game.Common.Characters.Bots.AI.Enums;
using UnityEngine;

namespace PluginWrappers.PhotonTypes.Data
{
    public class PhotonAiMoveBotData
    {
        public int Id { get; set; }
        public EBotAiState AiState { get; set; }
        public Vector3 TargetPosition { get; set; }
    }
}
