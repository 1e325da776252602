/*
 * Declares a disposable controller that tracks which base place trigger is current. Callers can
 * subscribe a callback that takes a bool for each trigger.
 */
using System;
using Engine.LBV.Interfaces;
using GameCore.Base.TriggersControllers.Enums;

namespace GameCore.Base.TriggersControllers.Interfaces
{
    public interface IBasePlaceTriggerController : ILogic<EBasePlaceTriggerLogicUnit>, IDisposable
    {
        EBasePlaceTrigger CurrentPlaceTrigger { get; }

        void Subscribe(EBasePlaceTrigger baseTrigger, Action<bool> action);
    }
}
