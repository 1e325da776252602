/*
 * Declares one call that grants a player the items given at game start.
 */
using GameCore.Game.Common.Characters.Player.Interfaces;

namespace GameCore.Game.Common.Interfaces
{
    public interface IGameStartItems
    {
        void Award(IPlayer player);
    }
}
