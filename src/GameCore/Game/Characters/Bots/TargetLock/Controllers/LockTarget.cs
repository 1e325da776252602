/*
 * Produces a moving aim point on another character. The point is the target's position raised 1.6
 * units, pushed ahead along its velocity by a distance-dependent amount, plus a random offset.
 * CustomUpdate recomputes this each call and, every 0.2 seconds, draws a new offset that grows
 * with distance.
 */
using General.Interfaces;
using GameCore.Game.Characters.Bots.TargetLock.Interfaces;
using GameCore.Game.Common.Characters.Interfaces;
using Engine.Extensions.Unity.Interfaces;
using UnityEngine;

namespace GameCore.Game.Characters.Bots.TargetLock.Controllers
{
    public class LockTarget : ILockTarget, IUpdatable
    {
        private const float DefaultDispersion = .3f;
        private const float DeltaTimeGetRandomVector = .2f;
        
        private readonly Vector3 _upOffset;
        private readonly ICharacter _ownerPlayer;
        private readonly ICharacter _targetPlayer;
        private readonly float _dipersion;
        
        private float counterTime;
        private Vector3 randomVectorTo;
        private Vector3 randomVectorFrom;

        public LockTarget(ICharacter ownerPlayer, ICharacter targetPlayer, float dipersion)
        {
            _ownerPlayer = ownerPlayer;
            _targetPlayer = targetPlayer;
            _dipersion = dipersion;
     
            _upOffset = Vector3.up * 1.6f;
            Position = TargetPosition;
            
            // Zero is treated as unset and becomes 0.3; Position above does not use dispersion, so
            // assigning it later has no effect there.
            if (_dipersion == 0)
            {
                _dipersion = DefaultDispersion;
            }
        }

        public Vector3 Position { get; private set; }
        public float UnlockMagniture { get; set; }
        
        private Vector3 TargetPosition => _targetPlayer.Position + _upOffset;

        private Vector3 CalculatePredictPosition(float distanceToTarget)
        {
            const float MaxDistance = 100;

            // With f = distance / 100, velocity is scaled by f * (2 - f). For example, 50 units
            // gives 0.5 * 1.5 = 0.75, and 100 units gives the peak of 1.
            var lerpThreshold = 2 - distanceToTarget / MaxDistance;
            var distanceFactor = distanceToTarget / MaxDistance;

            return TargetPosition + _targetPlayer.Model.Velocity * lerpThreshold * distanceFactor;
        }

        public void CustomUpdate(float deltaTime)
        {
            var distance = Vector3.Distance(_ownerPlayer.Model.ViewPosition, _targetPlayer.Model.ViewPosition);
            
            var predictPosition = CalculatePredictPosition(distance);
            
            // Adding 0.2 rather than assigning it keeps any overshoot. Because the timer starts at
            // 0, the first call draws at once.
            if ((counterTime -= deltaTime) < 0)
            {
                randomVectorFrom = randomVectorTo;
                // The offset length is dispersion * (0.15 * distance)^0.3; at 40 units with
                // dispersion 0.3 that is 0.3 * 6^0.3 ≈ 0.51.
                randomVectorTo = UnityEngine.Random.onUnitSphere * (_dipersion * Mathf.Pow(distance * .15f, DefaultDispersion));
                
                counterTime += DeltaTimeGetRandomVector;
            }
            
            // The fraction falls from about 1 right after a draw to 0, so the offset slides from
            // the old vector to the new one before the next draw.
            Position = predictPosition + Vector3.Lerp(randomVectorTo, randomVectorFrom, counterTime / DeltaTimeGetRandomVector);
        }
    }
}
