/*
 * Map key and game mode for a restarted game; the constructor sets both, and both stay writable.
 */
using General.Enums;

namespace GameCore.Shared.Data
{
    public class SharedRestartGameData
    {
        public SharedRestartGameData(string mapKey, EGameMode gameMode)
        {
            MapKey = mapKey;
            GameMode = gameMode;
        }

        public string MapKey { get; set; }
        public EGameMode GameMode { get; set; }
    }
}
