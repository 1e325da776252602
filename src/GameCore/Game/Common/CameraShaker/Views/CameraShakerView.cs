/*
 * Shakes the main camera by jittering its local position around a saved origin for a given time,
 * then restores it; shake requests arrive through the binder.
 */
using Engine.LBV.Interfaces;
using GameCore.Game.Common.CameraShaker.Enums;
using UnityEngine;

namespace GameCore.Game.Common.CameraShaker.Views
{
    public class CameraShakerView : MonoBehaviour, IView<ECameraShakerLogicUnit>
    {
        /// <summary>
        /// Each frame the camera sits up to 0.01 units from its origin, and the remaining time
        /// drops by deltaTime times 1.
        /// </summary>
        private const float ShakeAmount = 0.01f;
        private const float DecreaseFactor = 1.0f;

        private IBinder<ECameraShakerLogicUnit> _binder;

        private float _shakeDuration;
        private Vector3 _originalPos;

        public void BinderInitialize(IBinder<ECameraShakerLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(ECameraShakerLogicUnit.Shake, Shake);
        }

        private void Shake(object someObject)
        {
            float duration = (float) someObject;
            
            // The origin is saved only when no shake is running, so a request made during a shake
            // resets the timer but keeps the first origin rather than capturing an offset
            // position.
            if (_shakeDuration <= 0)
            {
                _originalPos = Camera.main.transform.localPosition;
            }
            _shakeDuration = duration;
        }

        private void Update()
        {
            if (_shakeDuration > 0)
            {
                Camera.main.transform.localPosition = _originalPos + Random.insideUnitSphere * ShakeAmount;

                _shakeDuration -= Time.deltaTime * DecreaseFactor;
                
                // On expiry the timer is clamped to zero and the camera returns exactly to its
                // origin.
                if (_shakeDuration <= 0)
                {
                    _shakeDuration = 0f;
                    Camera.main.transform.localPosition = _originalPos;
                }
            }
        }

        public void OnDestroy()
        {
            _binder?.Dispose();
        }
    }
}
