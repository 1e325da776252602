/*
 * Kill-camera contract driven through EKillCameraLogicUnit. Initialize binds it to a player, OnDie
 * starts it with the damage owner id, damage type and weapon data, and StopAndHide ends it.
 */
using Engine.LBV.Interfaces;
using GameCore.Game.Common.Characters.Avatars.Enums;
using GameCore.Game.Common.Characters.Player.Interfaces;
using GameCore.Game.Common.Inventory.Weapons.Data;
using GameCore.Game.Common.KillCamera.Enum;
using System;

namespace GameCore.Game.Common.KillCamera.Interface
{
    public interface IKillCameraController :
        ILogic<EKillCameraLogicUnit>
    {
        bool IsShowing { get; }
        void Initialize(IPlayer player);
        /// <summary>
        /// onComplited defaults to null, so a caller may omit it and the implementation then
        /// receives no callback.
        /// </summary>
        void OnDie(int damageOwnerId, EDamageType damageType, WeaponData weaponData, bool willRespawn, Action onComplited = null);
        void StopAndHide();
    }
}
