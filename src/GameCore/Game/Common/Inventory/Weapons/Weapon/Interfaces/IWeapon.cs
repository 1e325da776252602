/*
 * Declares a weapon as an inventory item that is also an ILogic keyed by EWeaponLogicUnit. It has
 * an owning ICharacter, weapon data, its animator, magazine and aim behaviors, and selected and
 * visible flags. Setters attach and display it through a parent transform, hands, hand material,
 * an RPC controller and viewport shot values. Shots go toward the camera or weapon direction, or
 * replay a networked shot, and OnShot reports each shot.
 */
using Engine.LBV.Interfaces;
using GameCore.Game.Common.Characters.Interfaces;
using GameCore.Game.Common.Inventory.Structure.Interfaces;
using GameCore.Game.Common.Inventory.Weapons.Behaviors.Interfaces;
using GameCore.Game.Common.Inventory.Weapons.Data;
using GameCore.Game.Common.Inventory.Weapons.Weapon.Enums;
using Network.Interfaces;
using System;
using UnityEngine;

namespace GameCore.Game.Common.Inventory.Weapons.Weapon.Interfaces
{
    public interface IWeapon : IInventoryItem, ILogic<EWeaponLogicUnit>, IDisposable
    {
        event Action OnShot;

        WeaponData WeaponData { get; }

        ICharacter Owner { get; }

        IWeaponAnimatorController WeaponAnimatorController { get; }
        IWeaponMagazine WeaponMagazine { get; }
        IWeaponAimBehavior AimBehavior { get; }

        bool Selected { get; }
        bool Visible { get; }

        void SetRotationToPosition(Vector3 position);
        void SetVisible(bool visible);
        void SetVisibleHands(bool visible);
        void SetHandsMaterial(Material material);
        void SetSelectedState(bool state);
        void SetParent(Transform parentTransform);
        void SetRpcController(INetworkRPCController networkRpcController);
        void SetViewportShotValues(Vector2 values);

        bool GetShootAvailable();
        void ShotToCameraDirection();
        void ShotToWeaponDirection();

        /// <summary>
        /// The arguments match IBullet.InitializationView: position, direction and shot time.
        /// </summary>
        void NetworkShot(Vector3 position, Vector3 direction, double shotTime);
    }
}
