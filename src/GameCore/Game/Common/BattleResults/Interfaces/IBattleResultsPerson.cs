/*
 * Declares a disposable window that is driven by the person logic units and initialized with a
 * player.
 */
using System;
using Engine.Extensions.WindowController.Interfaces;
using Engine.LBV.Interfaces;
using GameCore.Game.Common.BattleResults.Enums;
using GameCore.Game.Common.Characters.Player.Interfaces;

namespace GameCore.Game.Common.BattleResults.Interfaces
{
    public interface IBattleResultsPerson : ILogic<EBattleResultsPersonLogicUnit>, IDisposable, IWindow
    {
        void Initialize(IPlayer player);
    }
}
