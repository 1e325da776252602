/*
 * Plain data for one bot: its ID, its AI state and the ID of the character it aims at.
 */
using GameCore.Game.Common.Characters.Bots.AI.Enums;

namespace PluginWrappers.PhotonTypes.Data
{
    public class PhotonAiAimBotData
    {
        public int Id { get; set; }
        public EBotAiState AiState { get; set; }
        public int TargetCharacterId { get; set; }
    }
}
