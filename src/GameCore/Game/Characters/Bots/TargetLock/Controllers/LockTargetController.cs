/*
 * Keeps at most one locked target for the owning player and gives its LockTarget to every
 * IHaveLockTarget holder. A lock starts when the binder raises FindedTarget with a player, so
 * BinderInitialize has to run first. The lock is dropped in four cases: enough aim input
 * accumulates, the target dies, the owner dies, or the target is removed from character storage.
 * Dropping always clears both fields and passes null to every holder. CustomUpdate is empty, so
 * nothing here updates the LockTarget's position.
 */
using System.Collections.Generic;
using GameCore.Game.Characters.Bots.TargetLock.Enums;
using GameCore.Game.Characters.Bots.TargetLock.Interfaces;
using GameCore.Game.Common.Characters.CharacterStorage.Interfaces;
using GameCore.Game.Common.Characters.Interfaces;
using GameCore.Game.Common.Characters.Player.Interfaces;
using Engine.Extensions.Unity.Interfaces;
using Engine.LBV.Interfaces;
using UnityEngine;

namespace GameCore.Game.Characters.Bots.TargetLock.Controllers
{
    public class LockTargetController : ILockTargetController, ILogic<ELockTargetLogicUnit>, IUpdatable
    {
        private const float MaxTargetDistance = 60f;
        private const float FindTargetTimerDelay = 1f;
        private const float MagnitudeForResetTarget = 20f;
        
        private readonly IPlayer _owner;
        private readonly IEnumerable<IHaveLockTarget> _haveLockTargets;
        private readonly ICharactersStorage _charactersStorage;

        private IBinder<ELockTargetLogicUnit> _binder;
        
        private IPlayer _targetPlayer;
        private ILockTarget _lockTarget;
        private float _findTargetTimer;

        public LockTargetController(IPlayer owner, IEnumerable<IHaveLockTarget> haveLockTargets, ICharactersStorage charactersStorage)
        {
            _owner = owner;
            _haveLockTargets = haveLockTargets;
            _charactersStorage = charactersStorage;
        
            // Matching is by reference against the current target; with no target, the check only
            // matches a removed null.
            _charactersStorage.OnRemoveCharacter += player =>
            {
                if (player == _targetPlayer)
                {
                    ResetTarget();
                }
            };
        }
        
        public void BinderInitialize(IBinder<ELockTargetLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(ELockTargetLogicUnit.FindedTarget, SetLockTargetFromView);
        }

        /// <summary>
        /// Each aim input adds its length to the lock's UnlockMagniture; twenty inputs of length 1
        /// reach 20 and drop the lock. Without a lock, input is ignored.
        /// </summary>
        public void SetInputAimAxis(Vector2 direction)
        {
            if (_lockTarget != null)
            {
                _lockTarget.UnlockMagniture += Mathf.Abs(direction.magnitude);
                if (_lockTarget.UnlockMagniture >= MagnitudeForResetTarget)
                {
                    ResetTarget();
                }
            }
        }
        
        /// <summary>
        /// Also used as the OnDie handler for both target and owner. It unsubscribes only from the
        /// target, then nulls the lock and tells every holder.
        /// </summary>
        public void ResetTarget()
        {
            if (_targetPlayer != null)
            {
                _targetPlayer.OnDie -= ResetTarget;
                _targetPlayer = null;
            }
            
            _lockTarget = null;

            foreach (var enemyView in _haveLockTargets)
            {
                enemyView.SetLockTarget(null);
            }
        }

        private void SetLockTargetFromView(object someObject)
        {
            // A non-IPlayer payload throws InvalidCastException here; a null payload casts to null
            // and is ignored below.
            var enemy = (IPlayer)someObject;
            
            if (enemy != null)
            {
                _targetPlayer = enemy;
                _targetPlayer.OnDie += ResetTarget;
                _owner.OnDie += ResetTarget;
                // Passes 0.3 explicitly, which is also the value LockTarget substitutes for 0.
                _lockTarget = new LockTarget(_owner, _targetPlayer, 0.3f);
                foreach (var enemyView in _haveLockTargets)
                {
                    enemyView.SetLockTarget(_lockTarget);
                }
            }
        }
        
        public void CustomUpdate(float deltaTime)
        { 
        }
    }
}
