/*
 * Holds the transforms the right and left hands should reach on this weapon, plus a right-hand
 * weight offset. In the editor it draws red spheres of radius 0.03 at whichever points are
 * assigned.
 */
using UnityEngine;

namespace GameCore.Game.Common.Inventory.Weapons.Components
{
    public class WeaponHandPoints : MonoBehaviour
    {
        public Transform RightHandPoint;
        public Transform LeftHandPoint;

        public float WeightRightOffset = 0.06f;
        
        private void OnDrawGizmos()
        {
            Gizmos.color = Color.red;
            if (LeftHandPoint != null)
            {
                Gizmos.DrawSphere(LeftHandPoint.position, 0.03f);
            }
            if (RightHandPoint != null)
            {
                Gizmos.DrawSphere(RightHandPoint.position, 0.03f);
            }
        }
    }
}
