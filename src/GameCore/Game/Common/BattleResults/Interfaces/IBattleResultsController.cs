/*
 * Declares the battle results window, which is initialized with a player. Callers fill in rank,
 * reward and danger delta, toggle the double reward button and show the danger section. IsOpen
 * gives the current state, and the OnOpen and OnClose events report changes to it.
 */
using System;
using Engine.Extensions.WindowController.Interfaces;
using Engine.LBV.Interfaces;
using GameCore.Game.Common.BattleResults.Enums;
using GameCore.Game.Common.Characters.Player.Interfaces;

namespace GameCore.Game.Common.BattleResults.Interfaces
{
    public interface IBattleResultsController : ILogic<EBattleResultsLogicUnit>, IWindow, IDisposable
    {
        bool IsOpen { get; }

        event Action<bool> OnOpen;
        event Action OnClose;

        void Initialize(IPlayer player);
        
        void SetRank(int rank);
        void SetReward(int reward);
        void SetDoubleRewardButtonState(bool state);

        void SetDangerDelta(int dangerDelta);
        void ShowDanger();
    }
}
