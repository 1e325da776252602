/*
 * Declares the local player's aid-kit controller. Initialize receives an IPlayer, TryToUseAidKit
 * requests a kit's use, and the logic units drive the aid button animation.
 */
using Engine.Extensions.Unity.Interfaces;
using Engine.LBV.Interfaces;
using GameCore.Game.Common.Characters.Player.Interfaces;
using GameCore.Game.Common.Inventory.AidKits.Enums;
using System;

namespace GameCore.Game.Common.Inventory.AidKits.Interfaces
{
    public interface IAidKitsController : ILogic<EAidsControllerLogicUnit>, IUpdatable, IDisposable
    {
        void Initialize(IPlayer localPlayer);

        void TryToUseAidKit();
    }
}
