/*
 * Factory contract that builds an airplane controller from a start point id and a finish point id.
 */
namespace GameCore.Game.Survival.Landing.Airplane.Interfaces.Factories
{
    public interface IAirplaneFactory
    {
        IAirplaneController CreateAirplane(string startPointId, string finishPointId);
    }
}
