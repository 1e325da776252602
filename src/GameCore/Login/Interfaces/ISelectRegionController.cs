/*
 * Generic per-frame, disposable region selector over a struct region type. InitializeRegions is
 * given the available regions and the current one, and SelectedRegion exposes the choice.
 */
using Engine.Extensions.Unity.Interfaces;
using Engine.LBV.Interfaces;
using GameCore.Login.Enums;
using System;

namespace GameCore.Login.Interfaces
{
    public interface ISelectRegionController<TRegion> :
        ILogic<ESelectRegionLogicUnit>,
        IUpdatable,
        IDisposable
        where TRegion : struct
    {
        TRegion SelectedRegion { get; }

        void InitializeRegions(TRegion[] regions, TRegion currentRegion);
    }
}
