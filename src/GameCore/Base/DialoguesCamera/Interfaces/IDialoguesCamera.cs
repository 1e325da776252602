/*
 * Declares the dialogue camera. Initialize maps each dialogue type to a parent transform,
 * SetCamera selects one by type, and Subscribe registers a completion callback. Break is exposed
 * both as a method and as a logic unit.
 */
using Engine.LBV.Interfaces;
using GameCore.Base.Dialogues.Enums;
using GameCore.Base.DialoguesCamera.Enums;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GameCore.Base.DialoguesCamera.Interfaces
{
    public interface IDialoguesCamera : ILogic<EDialoguesCameraLogcUnit>, IDisposable
    {
        void Initialize(Dictionary<EDialogType, Transform> cameraParents);
        void SetCamera(EDialogType dialogType);
        void Subscribe(Action onComplited);
        void Break();
    }
}
