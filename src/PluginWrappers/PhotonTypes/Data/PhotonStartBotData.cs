/*
 * Holds a bot's state as plain properties: id, kill, death and assist counts, a shot flag, a
 * target character id, own and target positions, two AI state enums and a weapon id.
 */
using GameCore.Game.Common.Characters.Bots.AI.Enums;
using UnityEngine;

namespace PluginWrappers.PhotonTypes.Data
{
    public class PhotonStartBotData
    {
        public int Id { get; set; }
        public int Kills { get; set; }
        public int Deaths { get; set; }
        public int Assits { get; set; }
        public bool ShotAvailable { get; set; }
        public int TargetCharacterId { get; set; }
        public Vector3 Position { get; set; }
        public Vector3 TargetPosition { get; set; }
        public EBotAiState AimAimState { get; set; }
        public EBotAiState AimMoveState { get; set; }
        public int WeaponId { get; set; }
    }
}
