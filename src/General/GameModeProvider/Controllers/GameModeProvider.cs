/*
 * In-memory table of which game modes are switched on.
 */
using System.Collections.Generic;
using System.Linq;
using General.Enums;
using General.GameModeProvider.Interfaces;

namespace General.GameModeProvider.Controllers
{
    public class GameModeProvider : IGameModeProvider
    {
        private readonly IDictionary<EGameMode, bool> _modeStates = new Dictionary<EGameMode, bool>();

        public void SetGameModeState(EGameMode gameMode, bool enable)
        {
            _modeStates[gameMode] = enable;
        }

        public bool GetGameModeState(EGameMode gameMode)
        {
            // A mode that was never set counts as disabled.
            return _modeStates.TryGetValue(gameMode, out var enable) && enable;
        }

        public IEnumerable<EGameMode> GetAllEnableMode()
        {
            // Returns the enabled modes sorted by enum value, copied into a list so later changes
            // to the table do not affect it.
            return _modeStates.Where(mode => mode.Value).Select(mode => mode.Key).OrderBy(mode => mode).ToList();
        }
    }
}
