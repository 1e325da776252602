/*
 * Turns damage taken by a player into an on-screen angle pointing at the attacker and passes it to
 * the view through the binder. BinderInitialize must run before the first damage event arrives.
 * Initialize hooks the player's damage event and unhooks it when the player is disposed.
 */
using Engine.LBV.Interfaces;
using GameCore.Game.Common.Characters.Avatars.Enums;
using GameCore.Game.Common.Characters.CharacterStorage.Interfaces;
using GameCore.Game.Common.Characters.Player.Interfaces;
using GameCore.Game.Common.DamageIndicator.Enums;
using GameCore.Game.Common.Inventory.Weapons.Enums;
using UnityEngine;

namespace GameCore.Game.Common.DamageIndicator.Controllers
{
    public class DamageIndicatorController : IDamageIndicator
    {
        private readonly ICharactersStorage _charactersStorage;

        private IBinder<EDamageIndicatorLogicUnit> _binder;
        private IPlayer _player;

        public DamageIndicatorController(ICharactersStorage charactersStorage)
        {
            _charactersStorage = charactersStorage;
        }

        public void BinderInitialize(IBinder<EDamageIndicatorLogicUnit> binder)
        {
            _binder = binder;
        }

        public void Initialize(IPlayer player)
        {
            _player = player;
            _player.Model.OnTakeDamage += OnTakeDamage;
            _player.OnDispose += () => _player.Model.OnTakeDamage -= OnTakeDamage;
        }

        private void OnTakeDamage(EHitType hitType, EDamageType damageType, EWeaponType weaponType, int damageOwnerId, int damage)
        {
            var owner = _charactersStorage.GetCharacterById(damageOwnerId);
            // Attackers not found in storage, and self-damage, produce no indicator.
            if (owner == null || owner.Id == _player.Id)
                return;

            var direction = owner.Position - _player.Position;
            // Atan2(x, z) gives the attacker's world heading in degrees from +Z toward +X, and
            // subtracting the player's yaw makes it relative: an attacker along +X gives 90 at yaw
            // 0 and 0 at yaw 90, meaning straight ahead.
            var angle = Mathf.Atan2(direction.x, direction.z) * Mathf.Rad2Deg - _player.Model.Rotation.y;
            _binder.InvokeEvent(EDamageIndicatorLogicUnit.ShowHit, angle);
        }
    }
}
