/*
 * An inventory aid kit with a timed use. StartUse arms a countdown equal to the cooldown and
 * stores the finish callback. CustomUpdate, called with frame time, advances Progress and
 * decrements the countdown. When the countdown reaches zero it calls the callback once with
 * restored HP, max player HP and restore time. StopUse cancels without calling it.
 */
using System;
using GameCore.Game.Common.Inventory.AidKits.Data;
using GameCore.Game.Common.Inventory.AidKits.Interfaces;
using GameCore.Game.Common.Inventory.Structure.Implementations;
using GameCore.Game.Common.Inventory.Structure.Interfaces;

namespace GameCore.Game.Common.Inventory.AidKits.Controllers
{
    public class AidKit : AbstractInventoryItem, IAidKit
    {
        private Action<int, int, float> _onFinishUse;
        
        /// <summary>
        /// Null means no use is running; CustomUpdate does nothing while it is null.
        /// </summary>
        private float? _useTimer;
        
        public AidKit(IInventoryItemData inventoryItemData, AidKitData aidKitData) : base(inventoryItemData)
        {
            AidKitData = aidKitData;
            InUse = false;
            Progress = 0;
        }
        
        public bool InUse { get; private set; }

        public float Progress { get; private set; }
        

        #region Interface's Implementations
        
        public AidKitData AidKitData { get; }
        
        /// <summary>
        /// Calling this during a use restarts the countdown from the full cooldown and replaces the
        /// callback.
        /// </summary>
        public void StartUse(Action<int, int, float> onFinishUse)
        {
            InUse = true;
            _onFinishUse = onFinishUse;
            _useTimer = AidKitData.Cooldown;
        }

        public void StopUse()
        {
            InUse = false;
            _onFinishUse = null;
            _useTimer = null;
        }   
        
        #endregion

        #region IUpdatable Implementations

        public void CustomUpdate(float deltaTime)
        {
            if (_useTimer != null)
            {
                if (AidKitData.Cooldown != 0)
                {
                    // Computed before the subtraction, so it trails by one frame. With cooldown 4
                    // and 3 seconds left it reads 0.25. A zero cooldown leaves Progress unchanged
                    // and finishes on the first update.
                    Progress = 1 - _useTimer.Value / AidKitData.Cooldown;
                }

                if ((_useTimer -= deltaTime) <= 0)
                {
                    // Clearing the timer makes the callback fire only once. InUse stays true and
                    // Progress keeps its last value until StopUse or another StartUse.
                    _useTimer = null;
                    _onFinishUse?.Invoke(AidKitData.RestoredHp, AidKitData.MaxPlayerHp, AidKitData.RestoreTime);
                }
            }
        }

        #endregion
    }
}
