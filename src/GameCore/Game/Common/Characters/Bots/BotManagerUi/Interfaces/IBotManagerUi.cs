/*
 * Declares a disposable bot manager UI that is initialized and can refresh its number of bots.
 */
using System;
using Engine.LBV.Interfaces;
using GameCore.Game.Common.Characters.Bots.BotManagerUi.Enums;

namespace GameCore.Game.Common.Characters.Bots.BotManagerUi.Interfaces
{
    public interface IBotManagerUi : ILogic<EBotManagerUiLogicUnit>, IDisposable
    {
        void Initialize();
        void UpdateNumberOfBots();
    }
}
