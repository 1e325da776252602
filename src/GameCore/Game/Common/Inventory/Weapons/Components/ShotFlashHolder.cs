/*
 * Shows the muzzle flash object for 0.1 s per shot, each time tilted around Z to a random angle,
 * and plays any assigned particle systems. Update hides the flash when the timer runs out. A new
 * shot during an active flash restarts the timer.
 */
using UnityEngine;

namespace GameCore.Game.Common.Inventory.Weapons.Components
{
    public class ShotFlashHolder : MonoBehaviour
    {
        private const float ShotFlashTimerValue = 0.1f;
        private const float BaseAngleAxisZ = 45f;
        private const float RangeRotationAngle = 10f;
        
        [SerializeField] private GameObject _shotFlashHolder;
        [SerializeField] private ParticleSystem[] _particles;
        
        private float _shotFlashTimer;
        private bool  _shotInProcess;

        public void ShotFlashStart()
        {
            ShotFlashSetState(true);
            _shotInProcess = true;
            _shotFlashTimer = ShotFlashTimerValue;
            // Only the Z angle changes; X and Y keep their current values.
            _shotFlashHolder.transform.eulerAngles = ChangeAngleByAxisZ(_shotFlashHolder.transform.eulerAngles);
            // The particle array is optional; without it only the flash object is shown.
            if(_particles == null)
                return;
            foreach (var particle in _particles)
            {
                particle.Play();
            }
        }

        private void Update()
        {
            if (_shotInProcess)
            {
                _shotFlashTimer -= Time.deltaTime;
                if (_shotFlashTimer <= 0f)
                {
                    ShotFlashSetState(false);
                    _shotInProcess = false;
                }
            }
        }

        private Vector3 ChangeAngleByAxisZ(Vector3 current)
        {
            // The float Random.Range gives an angle between 35 and 55 degrees, that is 45 ± 10.
            current.z = Random.Range(BaseAngleAxisZ - RangeRotationAngle, BaseAngleAxisZ + RangeRotationAngle);
            return current;
        }

        private void ShotFlashSetState(bool state)
        {
            _shotFlashHolder.SetActive(state);            
        }
    }
}
