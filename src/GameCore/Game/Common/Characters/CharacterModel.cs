/*
 * Holds one character's health, armor, movement and view state, and turns incoming damage into hit
 * and death events. TakeDamage records distinct damage dealers between deaths as assists. On the
 * killing hit it removes the killer from that list, passes the rest with OnDie, then clears it. A
 * new model starts at 0 Hp, so it is not live and ignores damage until SetHp is called. The four
 * stat setters reject negatives but do not clamp against the maxima.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameCore.Game.Common.Characters.Avatars.Enums;
using GameCore.Game.Common.Characters.Interfaces;
using GameCore.Game.Common.Inventory.Weapons.Enums;
using UnityEngine;

namespace GameCore.Game.Common.Characters
{
    public class CharacterModel : ICharacterModel, IDisposable
    {
        /// <summary>
        /// Ids of characters that damaged this one since its last death, with no duplicates.
        /// </summary>
        private readonly IList<int> _assists;

        public event OnDieDelegate OnDie;
        public event OnHitDelegate OnTakeDamage;
        public event Action<Vector3> OnChangePosition;

        public string Nickname { get; }
        public int Hp { get; private set; }
        public int MaxHp { get; private set; }
        public int Armor { get; private set; }
        public int MaxArmor { get; private set; }
        public Vector2 MoveDirection { get; private set; }
        public Vector3 Position { get; private set; }
        public Vector3 ViewPosition { get; private set; }
        public Vector3 Rotation { get; private set; }
        public Vector3 LookPoint { get; private set; }
        public Vector3 Velocity { get; private set; }
        public bool IsVisible { get; private set; }
        public float MoveSpeed { get; private set; } = 5;
        public float MoveSpeedFactor { get; private set; } = 1f;

        public bool IsLive => Hp > 0;

        public CharacterModel(string nickname, int maxHp, int maxArmor)
        {
            Nickname = nickname;
            Hp = 0;
            MaxHp = maxHp;

            Armor = 0;
            MaxArmor = maxArmor;

            _assists = new List<int>();
        }
        
        public void SetHp(int hp)
        {
            if (hp < 0)
            {
                throw new ArgumentException($"Error. New Hp value is negative: {hp}");
            }
            
            Hp = hp;
        }

        public void SetMaxHp(int hp)
        {
            if (hp < 0)
            {
                throw new ArgumentException($"Error. New MaxHp value is negative: {hp}");
            }
            
            MaxHp = hp;
        }

        public void SetArmor(int armor)
        {
            if (armor < 0)
            {
                throw new ArgumentException($"Error. New Armor value is negative: {armor}");
            }
            
            Armor = armor;
        }
        
        public void SetMaxArmor(int armor)
        {
            if (armor < 0)
            {
                throw new ArgumentException($"Error. New MaxArmor value is negative: {armor}");
            }
            
            MaxArmor = armor;
        }

        public void SetMoveDirection(Vector2 direction)
        {
            MoveDirection = direction;
        }

        /// <summary>
        /// Unity's Vector3 inequality is approximate, so very small moves are ignored. With
        /// invokeOnChange false the position updates silently.
        /// </summary>
        public void SetPosition(Vector3 position, bool invokeOnChange = true)
        {
            if (Position != position)
            {
                Position = position;
                
                if (invokeOnChange)
                {
                    OnChangePosition?.Invoke(position);
                }
            }
        }

        public void SetViewPosition(Vector3 position)
        {
            ViewPosition = position;
        }

        public void SetVelocity(Vector3 velocity)
        {
            Velocity = velocity;
        }

        public void SetVisible(bool visible)
        {
            IsVisible = visible;
        }

        public void SetLookPoint(Vector3 lookdirection)
        {
            LookPoint = lookdirection;
        }

        public void SetRotation(Vector3 rotation)
        {
            Rotation = rotation;
        }

        public void SetMoveSpeed(float moveSpeed)
        {
            MoveSpeed = moveSpeed;
        }

        public void SetMoveSpeedFactor(float factor)
        {
            MoveSpeedFactor = factor;
        }

        public void TakeDamage(int damage, EHitType hitType, EDamageType damageType, EWeaponType weaponType, int weaponId, int damageOwnerId)
        {
            // Dead characters take no further damage or events; this also covers a freshly built
            // model.
            if (Hp == 0)
            {
                return;
            }
            
            if (damage < 0)
            {
                throw new ArgumentException($"Error. Damage value is negative: {damage}");
            }
            
            // Bullet damage goes only to armor while any remains, and the excess is lost: armor 30
            // hit for 50 ends at 0 with Hp untouched. Other damage goes to Hp, which can go
            // negative, e.g. 20 - 50 = -30 until Die sets it to 0.
            if (Armor > 0 && damageType == EDamageType.Bullet)
            {
                Armor = Armor < damage ? 0 : Armor - damage;
            }
            else
            {
                Hp -= damage;  
            }
           
            // Raised for every hit, including armor-only hits, and before any death event.
            OnTakeDamage?.Invoke(hitType, damageType, weaponType, damageOwnerId, damage);

            if (Hp <= 0)
            {
                // The killer is removed so it is not also listed as an assist. For example, A
                // hits, B hits, A kills: the assists are [B].
                if (_assists.Contains(damageOwnerId))
                {
                    _assists.Remove(damageOwnerId);
                }
                // ToArray takes a copy because Die clears the list after raising OnDie.
                Die(hitType, weaponType, damageType, damageOwnerId, weaponId, _assists.ToArray());
            }
            else
            {
                if (!_assists.Contains(damageOwnerId))
                {
                    _assists.Add(damageOwnerId);
                }
            }
        }

        /// <summary>
        /// Raises a death with caller-supplied details. It does not check Hp and does not use the
        /// recorded assists, but still clears them.
        /// </summary>
        public void RaiseDieEvent(EHitType hitType, EWeaponType weaponType, EDamageType damageType, int damageOwnerId, int weaponId, int[] assists)
        {
            Die(hitType, weaponType, damageType, damageOwnerId, weaponId, assists);
        }
        
        private void Die(EHitType hitType, EWeaponType weaponType, EDamageType damageType, int damageOwnerId, int weaponId, int[] assists)
        {
            // Hp is zeroed before the event so handlers already see IsLive as false.
            Hp = 0;
            OnDie?.Invoke(hitType, damageType, weaponType, damageOwnerId, weaponId, assists);
            _assists.Clear();
        }

        /// <summary>
        /// Drops the position and death subscribers; OnTakeDamage subscribers stay attached.
        /// </summary>
        public void Dispose()
        {
            OnChangePosition = null;

            OnDie = null;
        }
    }
}
