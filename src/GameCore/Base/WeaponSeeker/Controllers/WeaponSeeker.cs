/*
 * Tracks which weapon object the player is aiming at by working with a view through a binder.
 * Whenever the camera mode changes, it sends the view a viewport aim point and a ray length; the
 * view sends back the object its ray hits. BinderInitialize must run before Initialize, because
 * Initialize calls SetCameraParameters straight away and that uses _binder. Listeners of
 * OnChangeWeaponUnderCursor get true when a weapon object arrives and false when it is null.
 * Dispose stops following camera switches and drops all listeners.
 */
using System;
using Engine.LBV.Interfaces;
using GameCore.Base.WeaponSeeker.Enums;
using GameCore.Base.WeaponSeeker.Interfaces;
using GameCore.Game.Common.CameraControllerSwitcher.Enums;
using UnityEngine;

namespace GameCore.Base.WeaponSeeker.Controllers
{
    public class WeaponSeeker : IWeaponSeeker, ILogic<EWeaponSeekerLogicUnit>, IDisposable
    {
        private readonly GameCore.Game.Common.CameraControllerSwitcher.Interfaces.ICameraControllerSwitcher _cameraControllerSwitcher;
        
        private IBinder<EWeaponSeekerLogicUnit> _binder;

        public event Action<bool> OnChangeWeaponUnderCursor;

        public GameObject CurrentWeaponObject { get; private set; }

        /// <summary>
        /// Ray lengths in world units that the view uses as its raycast distance: 3 in first person
        /// and 8 in third person.
        /// </summary>
        private const float FirstPersonRayDistance = 3f;
        private const float ThirdPersonRayDistance = 8f;
        
        /// <summary>
        /// Viewport coordinates run from 0 to 1, so (0.5, 0.5) is the screen centre; the
        /// third-person point sits left of centre, at 0.455 of the width.
        /// </summary>
        private static readonly Vector3 FirstPersonViewportValues = new Vector3(0.5f, 0.5f);
        private static readonly Vector3 ThirdPersonViewportValues = new Vector3(0.455f, 0.5f);

        public WeaponSeeker(GameCore.Game.Common.CameraControllerSwitcher.Interfaces.ICameraControllerSwitcher cameraControllerSwitcher)
        {
            _cameraControllerSwitcher = cameraControllerSwitcher;
        }
        
        public void BinderInitialize(IBinder<EWeaponSeekerLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(EWeaponSeekerLogicUnit.SetCurrentWeaponObject, SetCurrentWeaponObject);
        }

        public void Initialize()
        {
            _cameraControllerSwitcher.OnChangeCamera += SetCameraParameters;
            SetCameraParameters(_cameraControllerSwitcher.CurrentType);
        }
        
        /// <summary>
        /// Camera types other than FirstPerson and ThirdPerson send nothing, so the view keeps the
        /// values it last received.
        /// </summary>
        private void SetCameraParameters(ECameraControllerType cameraType)
        {
            if (cameraType == ECameraControllerType.FirstPerson)
            {
                _binder.InvokeEvent(EWeaponSeekerLogicUnit.SetViewportValues, FirstPersonViewportValues);
                // The float is boxed because the view registers this unit as an object listener
                // and unboxes it as a float.
                _binder.InvokeEvent(EWeaponSeekerLogicUnit.SetRayDistance, (object)FirstPersonRayDistance);
            }
            else if (cameraType == ECameraControllerType.ThirdPerson)
            {
                _binder.InvokeEvent(EWeaponSeekerLogicUnit.SetViewportValues, ThirdPersonViewportValues);
                _binder.InvokeEvent(EWeaponSeekerLogicUnit.SetRayDistance, (object)ThirdPersonRayDistance);
            }
        }

        /// <summary>
        /// A null object means the ray found no weapon, so listeners receive false.
        /// </summary>
        private void SetCurrentWeaponObject(object someObject)
        {
            CurrentWeaponObject = (GameObject)someObject;
            OnChangeWeaponUnderCursor?.Invoke(CurrentWeaponObject != null);
        }

        public void Dispose()
        {
            _cameraControllerSwitcher.OnChangeCamera -= SetCameraParameters;
            OnChangeWeaponUnderCursor = null;
        }
    }
}
