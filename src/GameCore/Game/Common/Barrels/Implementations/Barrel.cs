/*
 * Models a destructible barrel whose view passes bullet hits in through the binder. Only the
 * master client subtracts damage and triggers the explosion; other clients just despawn the
 * bullet. An explosion damages characters in range, and each client applies damage only to the
 * characters it controls: bots on the master, and the player on its own local client. OnExplosion
 * fires once with the shooter's id and is then cleared. BinderInitialize must come before
 * SetPosition, Explode or Despawn, since all of them use _binder.
 */
using System;
using Engine.Extensions.AudioController.Interfaces;
using Engine.LBV.Interfaces;
using GameCore.Game.Common.Barrels.BarrelsInfoDataProvider.Data;
using GameCore.Game.Common.Barrels.Enums;
using GameCore.Game.Common.Barrels.Interfaces;
using GameCore.Game.Common.Characters.Avatars.Enums;
using GameCore.Game.Common.Characters.CharacterStorage.Interfaces;
using GameCore.Game.Common.Inventory.Bullets.Interfaces;
using GameCore.Game.Common.Inventory.Weapons.Enums;
using Network.Interfaces;
using UnityEngine;

namespace GameCore.Game.Common.Barrels.Implementations
{
    public class Barrel : IBarrel, ILogic<EBarrelLogicUnit>
    {
        public event Action<IBarrel, int> OnExplosion;

        public int Hp { get; private set; }

        public Vector3 Position { get; private set; }

        /// <summary>
        /// Added to the radius, so a character is hit while its centre is up to 1.6 units beyond
        /// the blast radius.
        /// </summary>
        public const float BarrelAndPlayerSize = 1.6f;

        public const string BarrelExplosionSoundName = "BarrelExplosion";

        private readonly IBarrelsStorage _barrelsStorage;
        private readonly ICharactersStorage _charactersStorage;
        private readonly IAudioController3D _audioController;
        private readonly INetworkEventSystem _networkEventSystem;

        private readonly float _radius;
        private readonly int _maxDamage;

        private IBinder<EBarrelLogicUnit> _binder;

        public Barrel(IBarrelsStorage barrelsStorage, BarrelsData barrelsData, ICharactersStorage charactersStorage, 
            IAudioController3D audioController, INetworkEventSystem networkEventSystem)
        {
            _barrelsStorage = barrelsStorage;
            _charactersStorage = charactersStorage;
            _audioController = audioController;
            _networkEventSystem = networkEventSystem;
            
            Hp = barrelsData.Hp;
            _radius = barrelsData.Radius;
            _maxDamage = barrelsData.MaxDamage;
        }
        
        public void BinderInitialize(IBinder<EBarrelLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(EBarrelLogicUnit.Hit, Hit);
            _binder.AddListenerObject(EBarrelLogicUnit.DespawnFromView, DespawnFromView);
        }

        public void SetPosition(Vector3 position)
        {
            Position = position;
            _binder.InvokeEvent(EBarrelLogicUnit.SetPosition, position);
        }

        /// <summary>
        /// Clamping at zero lets the Hp == 0 checks in Hit detect a destroyed barrel.
        /// </summary>
        private void SetHp(int hp)
        {
            if (hp > 0)
            {
                Hp = hp;
            }
            else
            {
                Hp = 0;
            }
        }

        private void Hit(object someObject)
        {
            // A destroyed barrel ignores further hits and leaves the bullet alone.
            if (Hp == 0)
                return;
            
            var bullet = (IBullet)someObject;
            
            // Non-master clients leave Hp unchanged and only despawn the bullet.
            if (_networkEventSystem.LocalPlayerIsMaster)
            {
                var bulletDamage = bullet.Damage;
                
                SetHp(Hp - bulletDamage);

                if (Hp == 0)
                {
                    Explode(bullet.OwnerId);
                    OnExplosion?.Invoke(this, bullet.OwnerId);
                    // Listeners are cleared after the call, so they cannot be invoked a second
                    // time.
                    OnExplosion = null;
                }
            }
            
            bullet.Despawn();
        }

        public void Explode(int bulletOwnerId)
        {
            var characters = _charactersStorage.GetCharacters();
            
            foreach (var character in characters)
            {
                var distance = (Vector3.Distance(character.Position, Position));
                
                if (distance < _radius + BarrelAndPlayerSize)
                {
                    // Damage falls off linearly with distance. For example, with radius 4 and
                    // maxDamage 100: at distance 2 it is (5.6-2)*100/4 = 90, at distance 0 it is
                    // 140, and at distance 5.6 it reaches 0.
                    var calcDamage = ((_radius + BarrelAndPlayerSize - distance) * _maxDamage / _radius);
                    
                    // FloorToInt rounds down, so 89.9 becomes 89.
                    var damage = Mathf.FloorToInt(calcDamage);
                    
                    TakeDamageFromExplosion(character, damage, bulletOwnerId);
                }
            }
            
            // The null payload tells the view to play the explosion.
            _binder.InvokeEvent(EBarrelLogicUnit.Explode, null);
            _audioController.PlayOneSound(BarrelExplosionSoundName, Position);
        }

        private void TakeDamageFromExplosion(Game.Common.Characters.Interfaces.ICharacter character, int damage, int damageOwnerId)
        {
            // Bots are damaged only on the master, and other characters only on their own local
            // client, so each character is damaged by the client that controls it.
            if ((character.IsBot && _networkEventSystem.LocalPlayerIsMaster) || (!character.IsBot && character.IsLocal))
            {
                character.Model.TakeDamage(damage, EHitType.Normal, EDamageType.Barrel, EWeaponType.None, -1, damageOwnerId);
            }
        }

        /// <summary>
        /// This only asks the view to despawn; the barrel leaves storage when the view answers with
        /// DespawnFromView.
        /// </summary>
        public void Despawn()
        {
            _binder.InvokeEvent(EBarrelLogicUnit.Despawn, null);
        }
        
        private void DespawnFromView(object someObject)
        {
            _barrelsStorage.Remove(this);
            OnExplosion = null;
        }
    }
}
