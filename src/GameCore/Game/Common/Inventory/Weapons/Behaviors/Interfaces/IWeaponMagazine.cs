/*
 * Declares an updatable, disposable weapon magazine. It exposes three bullet counts, a reloading
 * flag and reload progress, PopAmmo and Reload calls, and events for reload start and done, bullet
 * changes and ammo changes.
 */
using Engine.Extensions.Unity.Interfaces;
using GameCore.Game.Common.Inventory.Weapons.Enums;
using System;

namespace GameCore.Game.Common.Inventory.Weapons.Behaviors.Interfaces
{
    public interface IWeaponMagazine : IUpdatable, IDisposable
    {
        event Action<EReloadState> OnReload;

        event Action OnChangeBullet;
        event Action OnChangeAmmo;

        int TotalBulletCount { get; }
        int BulletCount { get; }
        int BulletCountInMagazine { get; }

        bool IsReloading { get; }

        float ReloadProgress { get; }

        void PopAmmo();
        void Reload();

        void OnChangeAmmoInvoke();
    }
}
