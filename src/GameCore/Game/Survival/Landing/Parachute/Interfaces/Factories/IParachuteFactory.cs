/*
 * Factory contract with two overloads that build a parachute controller for either a bot or the
 * player.
 */
using GameCore.Game.Common.Characters.Bots.Interfaces;
using GameCore.Game.Common.Characters.Player.Interfaces;

namespace GameCore.Game.Survival.Landing.Parachute.Interfaces.Factories
{
    public interface IParachuteFactory
    {
        IParachuteController CreateParachute(IBot bot);
        IParachuteController CreateParachute(IPlayer player);
    }
}
