/*
 * Each frame, casts a ray from the main camera through the viewport point the logic supplied, out
 * to the supplied distance, and reports which "Weapon"-tagged object it hits. It sends an update
 * only when the aimed object differs from the one last reported, so the logic sees each change
 * once. Until the logic sends values, the viewport point is the zero vector and the distance is 0.
 */
using System;
using Engine.LBV.Interfaces;
using GameCore.Base.WeaponSeeker.Enums;
using UnityEngine;

namespace GameCore.Base.WeaponSeeker.Views
{
    public class WeaponSeekerView : MonoBehaviour, IView<EWeaponSeekerLogicUnit>
    {
        private float _rayDistance;
        private Vector3 _viewportValues;

        private GameObject _currentWeaponObject;
        
        private IBinder<EWeaponSeekerLogicUnit> _binder;
        
        public void BinderInitialize(IBinder<EWeaponSeekerLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerVector3(EWeaponSeekerLogicUnit.SetViewportValues, SetViewportValues);
            _binder.AddListenerObject(EWeaponSeekerLogicUnit.SetRayDistance, SetRayDistance);
        }

        private void SetViewportValues(Vector3 viewportValues)
        {
            _viewportValues = viewportValues;
        }

        private void SetRayDistance(object someObject)
        {
            // Unboxing succeeds only if the boxed value is exactly a float, which is what the
            // logic sends.
            _rayDistance = (float)someObject;
        }
        
        private void Update()
        {
            var ray = Camera.main.ViewportPointToRay(_viewportValues);
            
            if (Physics.Raycast(ray, out var hit, _rayDistance))
            {
                // Hitting the same object again needs no report.
                if (hit.collider.gameObject != _currentWeaponObject)
                {
                    if (hit.collider.tag == "Weapon")
                    {
                        UpdateWeaponObject(hit.collider.gameObject);
                    }
                    else if (_currentWeaponObject != null)
                    {
                        UpdateWeaponObject(null);
                    }
                }
            }
            else if (_currentWeaponObject != null)
            {
                UpdateWeaponObject(null);
            }
        }     

        private void UpdateWeaponObject(GameObject gameObject)
        {
            _currentWeaponObject = gameObject;
            _binder.InvokeEvent(EWeaponSeekerLogicUnit.SetCurrentWeaponObject, (object)_currentWeaponObject);
        }

        /// <summary>
        /// Disposes the binder set in BinderInitialize when this view is destroyed.
        /// </summary>
        public void OnDestroy()
        {
            ((IDisposable)_binder)?.Dispose();
        }
    }
}
