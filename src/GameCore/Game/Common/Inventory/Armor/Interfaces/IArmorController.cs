/*
 * Declares a disposable armor controller that takes the local player and can find and select the
 * best armor.
 */
using GameCore.Game.Common.Characters.Player.Interfaces;
using System;

namespace GameCore.Game.Common.Inventory.Armor.Interfaces
{
    public interface IArmorController : IDisposable
    {
        void Initialize(IPlayer localPlayer);

        void FindAndSelectBestArmor();
    }
}
