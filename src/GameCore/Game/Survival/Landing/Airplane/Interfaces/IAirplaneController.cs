/*
 * Per-frame, disposable airplane logic object that Initialize places between a spawn point and a
 * destination point. It exposes its position, camera controller and camera parent Transform, and
 * raises OnJumpArea with a bool.
 */
using Engine.Extensions.Unity.Interfaces;
using Engine.LBV.Interfaces;
using GameCore.Game.Survival.Landing.Airplane.Enums;
using System;
using UnityEngine;

namespace GameCore.Game.Survival.Landing.Airplane.Interfaces
{
    public interface IAirplaneController :
        ILogic<EAirplaneControllerLogicUnit>,
        IUpdatable,
        IDisposable
    {
        event Action<bool> OnJumpArea;

        Vector3 Position { get; }
        IAirplaneCameraController AirplaneCameraController { get; }
        Transform CameraTransformParent { get; }

        void Initialize(SpawnPointInfo spawnPoint, SpawnPointInfo destinationPoint);
        /// <summary>
        /// The camera controller is supplied from outside through this setter and is read back
        /// through the AirplaneCameraController property.
        /// </summary>
        void SetAirplaneCameraController(IAirplaneCameraController airplaneCameraController);
        SpawnPointInfo GetJumpPoint();
    }
}
