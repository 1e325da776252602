/*
 * Chooses a target near the centre of the main camera's view. When the binder raises
 * FindTargetFromPlayers with a player sequence, it checks players in order and skips the local
 * human player. It raises FindedTarget with the first player that lies within a narrow cone ahead
 * of the camera and passes a raycast check. That event is what LockTargetController listens for.
 */
using System;
using System.Collections.Generic;
using GameCore.Game.Characters.Bots.TargetLock.Enums;
using Engine.LBV.Interfaces;
using General.Interfaces;
using GameCore.Game.Common.Characters.Player.Interfaces;
using UnityEngine;

namespace GameCore.Game.Characters.Bots.TargetLock.Views
{
    public class LockTargetView : MonoBehaviour, IView<ELockTargetLogicUnit>
    {
        private const float TargetCenterObjectOffset = 0.02f;
        
        private IBinder<ELockTargetLogicUnit> _binder;
        
        public void BinderInitialize(IBinder<ELockTargetLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(ELockTargetLogicUnit.FindTargetFromPlayers, FindTargetFromPlayers);
        }

        private void FindTargetFromPlayers(object someObject)
        {
            var players = (IEnumerable<IPlayer>)someObject;
            
            foreach (var enemy in players)
            {
                if (enemy.IsLocal && !enemy.IsBot)
                {
                    continue;
                }
                
                // The player's position in camera space, normalized, so the dot product with
                // forward is the cosine of the angle off centre. 1 - cos ≤ 0.02 allows about 11.5
                // degrees.
                var dimVector = Camera.main.transform.InverseTransformPoint(enemy.Position).normalized;
                var dot = Math.Abs(1 - Vector3.Dot(dimVector, Vector3.forward));
                
                if (dot <= TargetCenterObjectOffset && CheckRay(enemy.Position))
                {
                    _binder.InvokeEvent(ELockTargetLogicUnit.FindedTarget, enemy);
                    break;
                }
            }
        }
        
        private bool CheckRay(Vector3 position)
        {
            const float Multiplier = 1.5f;
            
            // The ray is cast from the camera toward the player, 1.5 times the distance. It passes
            // when the first collider hit has its transform origin within 1 unit of the player's
            // position, which rejects players hidden behind other geometry.
            if (Physics.Raycast(Camera.main.transform.position, (position - Camera.main.transform.position).normalized, 
                out var hit, Vector3.Distance(Camera.main.transform.position, position)*Multiplier))
            {
                if (Vector3.Distance(hit.transform.position, position) <= 1f)
                {
                    return true;
                }
            }
            
            return false;
        }

        public void OnDestroy()
        {
            // Releases the binder; the null check covers a view destroyed before BinderInitialize
            // ran.
            _binder?.Dispose();
        }
    }
}
