/*
 * Unity view that lets airplane logic move its scene object through a binder. Once
 * BinderInitialize registers the handlers, logic events set the transform's position or facing,
 * ask for the camera anchor, or destroy the object. The camera anchor is not returned as a value;
 * it is sent back by raising SetCameraParentFromView on the same binder.
 */
using Engine.LBV.Interfaces;
using GameCore.Game.Survival.Landing.Airplane.Enums;
using UnityEngine;

namespace GameCore.Game.Survival.Landing.Airplane.Views
{
    public class AirplaneControllerView : MonoBehaviour, IView<EAirplaneControllerLogicUnit>
    {
        [SerializeField]
        private RcAirplane _cameraParent;

        private IBinder<EAirplaneControllerLogicUnit> _binder;

        public void BinderInitialize(IBinder<EAirplaneControllerLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerVector3(EAirplaneControllerLogicUnit.SetPosition, SetPosition);
            _binder.AddListenerVector3(EAirplaneControllerLogicUnit.SetForward, SetForward);
            _binder.AddListenerObject(EAirplaneControllerLogicUnit.GetCameraParent, GetCameraParent);
            _binder.AddListenerObject(EAirplaneControllerLogicUnit.DestroyAirplane, DestroyAirplane);
        }

        private void SetPosition(Vector3 position)
        {
            transform.position = position;
        }

        private void SetForward(Vector3 forward)
        {
            transform.forward = forward;
        }

        /// <summary>
        /// The argument is ignored. The reply comes as a separate event, so the logic side must
        /// already listen for SetCameraParentFromView when it raises GetCameraParent.
        /// </summary>
        private void GetCameraParent(object someObject)
        {
            _binder.InvokeEvent(EAirplaneControllerLogicUnit.SetCameraParentFromView, _cameraParent);
        }

        private void DestroyAirplane(object someObject)
        {
            Destroy(gameObject);
        }

        public void OnDestroy()
        {
            _binder?.Dispose();
        }
    }
}
