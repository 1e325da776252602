using System.Collections.Generic;
using General.Enums;

namespace General.GameModeProvider.Interfaces
{
    public interface IGameModeProvider
    {
        /// <summary>
        /// Modes are switched one at a time. GetAllEnableMode lists those set to true, and Nothing
        /// can be passed like any other member.
        /// </summary>
        void SetGameModeState(EGameMode gameMode, bool enable);

        /// <summary>
        ///     Разрешен ли запрашиваемый режим.
        /// </summary>
        /// <param name="gameMode">Режим.</param>
        /// <returns>Да или нет.</returns>
        bool GetGameModeState(EGameMode gameMode);

        /// <summary>
        ///     Возвращает список включенных режимов.
        /// </summary>
        /// <returns>Список включенных режимов.</returns>
        IEnumerable<EGameMode> GetAllEnableMode();
    }
}
