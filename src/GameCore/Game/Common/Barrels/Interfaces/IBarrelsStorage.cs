/*
 * Declares a disposable barrel store with count, add and remove events, lookup by position and
 * enumeration. It also pairs the OnBarrelsCreated event with an explicit RaiseOnBarrelsCreated
 * method, separate from the per-barrel add event.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GameCore.Game.Common.Barrels.Interfaces
{
    public interface IBarrelsStorage : IDisposable
    {
        event Action OnBarrelsCreated;
        event Action<IBarrel> OnAddBarrel;
        event Action<IBarrel> OnRemoveBarrel;

        int Count { get; }

        void Add(IBarrel barrel);
        void Remove(IBarrel barrel);
        IBarrel GetBarrelByPosition(Vector3 position);
        IEnumerable<IBarrel> GetBarrels();

        void RaiseOnBarrelsCreated();
    }
}
