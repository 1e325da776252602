/*
 * Holds the match's barrels in a list, with events on add and remove and a batch event raised by
 * whoever spawned them. Its position lookup lets BarrelsSyncManager find the barrel a network
 * explosion refers to.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameCore.Game.Common.Barrels.Interfaces;
using UnityEngine;

namespace GameCore.Game.Common.Barrels.Implementations
{
    public class BarrelsStorage : IBarrelsStorage
    {
        private const float PositionTolerance = 0.1f;

        private readonly List<IBarrel> _barrels = new List<IBarrel>();

        public event Action OnBarrelsCreated;
        public event Action<IBarrel> OnAddBarrel;
        public event Action<IBarrel> OnRemoveBarrel;

        public int Count => _barrels.Count;

        public void Add(IBarrel barrel)
        {
            // A duplicate is ignored and raises no event.
            if (_barrels.Contains(barrel))
                return;

            _barrels.Add(barrel);
            OnAddBarrel?.Invoke(barrel);
        }

        public void Remove(IBarrel barrel)
        {
            if (_barrels.Remove(barrel))
                OnRemoveBarrel?.Invoke(barrel);
        }

        public IBarrel GetBarrelByPosition(Vector3 position)
        {
            // Returns the nearest barrel within 0.1 units, else null: of barrels 0.05 and 0.08
            // away, the first is returned.
            return _barrels
                .Where(b => (b.Position - position).sqrMagnitude <= PositionTolerance * PositionTolerance)
                .OrderBy(b => (b.Position - position).sqrMagnitude)
                .FirstOrDefault();
        }

        public IEnumerable<IBarrel> GetBarrels()
        {
            // Returns the live list, so adding or removing while a caller loops over it throws.
            return _barrels;
        }

        public void RaiseOnBarrelsCreated()
        {
            OnBarrelsCreated?.Invoke();
        }

        public void Dispose()
        {
            _barrels.Clear();
            OnBarrelsCreated = null;
            OnAddBarrel = null;
            OnRemoveBarrel = null;
        }
    }
}
