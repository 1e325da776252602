/*
 * Drives the dialogue camera view only through binder events. It sends speed, field of view,
 * target and flight commands, and turns the view's OnAnimateComplited event into one call of the
 * callback given to Subscribe. BinderInitialize must run before Initialize, which already sends
 * the flight speed, and Initialize must run before SetCamera, which reads the dialog-type map.
 */
using System;
using System.Collections.Generic;
using GameCore.Base.Dialogues.Enums;
using GameCore.Base.DialoguesCamera.Interfaces;
using Engine.LBV.Interfaces;
using GameCore.Base.DialoguesCamera.Enums;
using UnityEngine;

namespace GameCore.Base.DialoguesCamera.Controllers
{
    public class DialoguesCameraController : IDialoguesCamera, ILogic<EDialoguesCameraLogcUnit>, IDisposable
    {
        /// <summary>
        /// Sent as the view's completion timer, so the callback fires about one second after
        /// SetCamera even while the camera is still settling.
        /// </summary>
        private const float WaitForCallback = 1f;
        private const float AnimateFlightSpeed = 3f;
        private const float CameraFieldOfView = 60f;

        private Action _onComplited;
        private Dictionary<EDialogType, Transform> _cameraParents;
        private IBinder<EDialoguesCameraLogcUnit> _binder;

        public void BinderInitialize(IBinder<EDialoguesCameraLogcUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(EDialoguesCameraLogcUnit.OnAnimateComplited, OnAnimateComplited);
        }

        public void Initialize(Dictionary<EDialogType, Transform> cameraParents)
        {
            _cameraParents = cameraParents;

            _binder.InvokeEvent(EDialoguesCameraLogcUnit.SetFlightingSpeed, AnimateFlightSpeed);
        }

        public void SetCamera(EDialogType dialogType)
        {
            if (_cameraParents.ContainsKey(dialogType))
            {
                // Field of view and target are sent before FlightAnimate so the view already holds
                // them when its per-frame movement starts.
                _binder.InvokeEvent(EDialoguesCameraLogcUnit.SetFieldOfView, CameraFieldOfView);
                _binder.InvokeEvent(EDialoguesCameraLogcUnit.SetTargetTransform, _cameraParents[dialogType]);
                _binder.InvokeEvent(EDialoguesCameraLogcUnit.FlightAnimate, WaitForCallback);
            }
            else
            {
                Debug.LogError($"Error: parent for dialog type '{dialogType}' not found");
            }
        }

        public void Subscribe(Action onComplited)
        {
            // Only one callback is held; a second Subscribe replaces the first.
            _onComplited = onComplited;
        }

        public void Break()
        {
            _binder.InvokeEvent(EDialoguesCameraLogcUnit.Break);
            _onComplited = null;
        }

        private void OnAnimateComplited(object someObject)
        {
            _onComplited?.Invoke();
            // Cleared after firing, so each subscription runs at most once.
            _onComplited = null;
        }

        public void Dispose()
        {
            _onComplited = null;
        }
    }
}
