/*
 * Defines sixteen byte constants, valued 0 through 15 with no value repeated, used as keys for bot
 * fields.
 */
namespace GameCore.Game.Common.Characters.Bots.Sync
{
    public class BotSyncKeys
    {
        public const byte Id = 0;
        public const byte Position = 1;
        /// <summary>
        /// This key is 15, after Time's 14, so the values stay unique; any new key needs an unused
        /// value.
        /// </summary>
        public const byte PositionFinish = 15;
        public const byte Rotation = 2;
        public const byte KillerId = 3;
        public const byte Assists = 4;
        public const byte Statistic = 5;
        public const byte Target = 6;
        public const byte TargetPosition = 7;
        public const byte BotHP = 8;
        public const byte BotStopTime = 9;
        public const byte HitType = 10;
        public const byte WeaponType = 11;
        public const byte WeaponKey = 12;
        public const byte AiState = 13;
        public const byte Time = 14;
    }
}
