/*
 * A trigger volume that reports when Player-tagged colliders enter and leave it, tagged with its
 * configured place type. A counter merges overlapping colliders into one event per visit: true
 * when the first enters and false when the last leaves. Subscribers are dropped when the object is
 * destroyed.
 */
using System;
using GameCore.Base.TriggersControllers.Enums;
using UnityEngine;

namespace GameCore.Base.TriggersControllers.Views
{
    public class BasePlaceTriggerItem : MonoBehaviour
    {
        private const string PlayerTag = "Player";
        
        [SerializeField]
        private EBasePlaceTrigger _placeType;
        
        public event Action<EBasePlaceTrigger, bool> OnTriggerAction;
        
        private int _collisionsCount;

        private void OnTriggerEnter(Collider other)
        {
            if (other.gameObject.CompareTag(PlayerTag))
            {
                // Example: two player colliders enter, so the count becomes 1 (true fires) and
                // then 2 (nothing fires).
                if ((_collisionsCount += 1) == 1)
                {
                    OnTriggerAction?.Invoke(_placeType, true);
                }
            }
        }

        private void OnTriggerExit(Collider other)
        {
            if (other.gameObject.CompareTag(PlayerTag))
            {
                // Continuing the example, the first exit leaves the count at 1 and fires nothing;
                // the second exit reaches 0 and fires false.
                if ((_collisionsCount -= 1) == 0)
                {
                    OnTriggerAction?.Invoke(_placeType, false);
                }
            }
        }

        private void OnDestroy()
        {
            OnTriggerAction = null;
        }
    }
}
