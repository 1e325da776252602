/*
 * Makes a bot roam between random area points from the polygon spawn provider, lock onto a
 * character within 30 units, turn toward it and fire when the weapon allows. Each live tick does
 * four things in order: it picks a new point when none is set or the current one is within 3
 * units, picks a target when none is set or the current one is beyond 30 units, rotates, then
 * shoots. Death stops movement and clears both the point and the target, so the next live tick
 * chooses fresh ones.
 */
using System.Collections.Generic;
using System.Linq;
using Engine.Extensions.Unity.Interfaces;
using GameCore.Game.Common.Characters.Bots.AI.Interfaces;
using GameCore.Game.Common.Characters.Bots.Interfaces;
using General.Interfaces;
using UnityEngine;
using GameCore.Game.Characters.Bots.TargetLock.Controllers;
using GameCore.Game.Common.Characters.CharacterStorage.Interfaces;
using GameCore.Game.Common.Characters.Interfaces;
using GameCore.Game.Polygon.SpawnPoints.Interfaces;

namespace GameCore.Game.Common.Characters.Bots.AI.Controllers.Polygon
{
    public class BotPolygonAreaAiLogic : IBotAiLogic
    {
        private const float LookAtSpeed = 10;
        
        private readonly IBot _bot;
        private readonly ICharactersStorage _charactersStorage;
        private readonly IList<SpawnPointInfo> _spawnPoints;
        
        private LockTarget _lockTarget;
        private Vector3? _targetPoint;

        public BotPolygonAreaAiLogic(IBot bot, ICharactersStorage charactersStorage, ISpawnPointProviderPolygon spawnPointProvider)
        {
            _bot = bot;
            _charactersStorage = charactersStorage;

            // The area points are read once here and reused for every new destination.
            _spawnPoints = spawnPointProvider.GetAllAreaPoints();
            _bot.OnDie += OnDie;
        }
        
        public void CustomUpdate(float deltaTime)
        {
            if (_bot.Model.IsLive == false)
            {
                return;
            }

            // For example, a bot 2.5 units from its point gets a new one. At 3.5 units it keeps
            // walking to the same point.
            if ((_targetPoint.HasValue && Vector3.Distance(_bot.Position, _targetPoint.Value) <= 3f) || _targetPoint.HasValue == false)
            {
                SelectNewTargetPosition();
            }

            // The search runs again on every tick while no target is set or the target is beyond
            // 30 units. If no character is in range, the old lock is kept, because
            // SelectNewTargetCharacter only assigns a non-null result.
            if ((_lockTarget != null && Vector3.Distance(_bot.Position, _lockTarget.Position) > 30) || _lockTarget == null)
            {
                SelectNewTargetCharacter();
            }

            Look(deltaTime);
            Shoot();
        }

        private void Look(float deltaTime)
        {
            if (_lockTarget != null)
            {
                _lockTarget.CustomUpdate(deltaTime);
                SetRotationToPosition(_lockTarget.Position, deltaTime);
            }
            else
            {
                // Without a target the bot faces its velocity. Below speed 4 it uses Vector3.one,
                // which becomes the diagonal (1, 0, 1) once y is flattened.
                var direction = _bot.Model.Velocity;

                if (direction.magnitude < 4)
                {
                    direction = Vector3.one;
                }
                
                direction.y = 0;
                
                Vector3 target = _bot.Position + direction.normalized * 100;
                
                SetRotationToPosition(target, deltaTime);
            }
        }

        private void Shoot()
        {
            if (_lockTarget == null || _bot.IsInvulnerability || _bot.WeaponsContainer.HasWeapon == false ||
                _bot.WeaponsContainer.CurrentWeapon.GetShootAvailable() == false)
            {
                return;
            }
            
            // Reached only after the guard has confirmed a target, no invulnerability, a weapon
            // and an available shot.
            _bot.WeaponsContainer.CurrentWeapon?.ShotToWeaponDirection();
        }

        private void SelectNewTargetPosition()
        {
            // The integer Random.Range excludes its upper bound, so the index stays below Count.
            _targetPoint = _spawnPoints[Random.Range(0, _spawnPoints.Count)].Position;
            _bot.ControllersContainer.AvatarController.SetMoveState(true);
            _bot.ControllersContainer.AvatarController.SetTargetPosition(_targetPoint.Value);
        }

        private void SelectNewTargetCharacter()
        {
            // Takes the first character in storage order that is within 30 units and is not the
            // bot itself, not the nearest one.
            ICharacter lockedCharacter = _charactersStorage.GetCharacters()
                .FirstOrDefault(t => t != _bot && Vector3.Distance(t.Position, _bot.Position) <= 30);
                
            if (lockedCharacter != null)
            {
                _lockTarget = new LockTarget(_bot, lockedCharacter, .3f);
            }
        }

        /// <summary>
        /// With t = 10 × deltaTime, a 0.02 s frame moves 0.2 of the way from the current rotation
        /// toward the target. Only the yaw is applied to the avatar, while the weapon aims at the
        /// exact point and the look point is set to it.
        /// </summary>
        private void SetRotationToPosition(Vector3 position, float deltaTime)
        {
            Quaternion fromRotation = Quaternion.Euler(_bot.Model.Rotation);
            Quaternion toRotation = Quaternion.LookRotation(position - _bot.Position);
            Quaternion eulerAngle = Quaternion.Lerp(fromRotation, toRotation, LookAtSpeed * deltaTime);

            _bot.ControllersContainer.AvatarController.SetRotation(new Vector3(0, eulerAngle.eulerAngles.y, 0));
            _bot.WeaponsContainer.CurrentWeapon?.SetRotationToPosition(position);
            _bot.Model.SetLookPoint(position);
        }
        
        private void OnDie()
        {
            _bot.ControllersContainer.AvatarController.SetMoveState(false);
            _targetPoint = null;
            _lockTarget = null;
        }
         
        public void Dispose()
        {
            _bot.OnDie -= OnDie;
        }
    }
}
