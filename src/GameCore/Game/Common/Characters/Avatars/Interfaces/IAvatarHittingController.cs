/*
 * Declares an avatar's hit handling. It raises OnHit with an int, OnTouchGround, and
 * OnDropItemsArea with a bool. It tracks the drop items in its area and their count, and handles
 * melee hits, item pickup, death area damage, free place lookup and damage toggling.
 */
using System;
using System.Collections.Generic;
using Engine.Extensions.Unity.Interfaces;
using Engine.LBV.Interfaces;
using GameCore.Game.Common.Characters.Avatars.Data;
using GameCore.Game.Common.Characters.Avatars.Enums;
using GameCore.Game.Common.DropItems.Items.Interfaces;
using GameCore.Game.Common.Inventory.Structure.Interfaces;

namespace GameCore.Game.Common.Characters.Avatars.Interfaces
{
    public interface IAvatarHittingController : ILogic<EHittingLogicUnit>, IUpdatable, IDisposable
    {
        event Action<int> OnHit;
        event Action OnTouchGround;
        event Action<bool> OnDropItemsArea;

        IEnumerable<IDropItem> DropItemsInArea { get; }
        int DropItemsInAreaCount { get; }
        bool IsInvulnerability { get; }

        void Initialize();
        void SetActiveTakeDamage(bool active);

        void MeleeHit(HitInfo hitInfo);
        void TakeItem(IInventoryItemData itemData);
        UnityEngine.Vector3 GetFreePlaceAround();
        void SetDeathAreaDamage(float damage);
        /// <summary>
        /// Takes a time value rather than an on or off flag, unlike SetActiveTakeDamage.
        /// IsInvulnerability is the readable state beside it.
        /// </summary>
        void SetInvulnerability(float invulnerabilityTime);
    }
}
