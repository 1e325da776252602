/*
 * Tab menu contract. OpenTab takes a tab type, and callers add and remove Action<EGameTabType>
 * listeners through the paired subscribe methods.
 */
using System;
using Engine.LBV.Interfaces;
using GameCore.Game.Common.Enums;
using GameCore.Game.Common.TabMenu.Enums;

namespace GameCore.Game.Common.TabMenu.Interfaces
{
    public interface ITabMenuController : ILogic<ETabMenuLogicUnit>
    {
        void OpenTab(EGameTabType windowType);
        void SubscribeOnChangeTab(Action<EGameTabType> onChange);
        void UnSubscribeOnChangeTab(Action<EGameTabType> onChange);
    }
}
