/*
 * Bind takes the local player, the character event source and the character storage. Unbind takes
 * no arguments, so it works only from what Bind was given.
 */
using GameCore.Game.Common.Characters.CharacterEvents.Interfaces;
using GameCore.Game.Common.Characters.CharacterStorage.Interfaces;
using GameCore.Game.Common.Characters.Player.Interfaces;

namespace General.AnalyticsEvents.Interfaces
{
    #region

    #endregion

    public interface IAnalyticsBattleFinishEventsBinder
    {
        void Bind(
            IPlayer localPlayer,
            ICharacterEvents characterEvents,
            ICharactersStorage charactersStorage);

        void Unbind();
    }
}
