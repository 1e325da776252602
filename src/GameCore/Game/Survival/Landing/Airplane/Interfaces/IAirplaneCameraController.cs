/*
 * Airplane camera that is both a camera controller and a logic object, with direct setters for a
 * Vector2 aim direction and a Vector3 rotation.
 */
using Engine.LBV.Interfaces;
using GameCore.Game.Common.CameraControllerSwitcher.Interfaces;
using GameCore.Game.Survival.Landing.Airplane.Enums;
using UnityEngine;

namespace GameCore.Game.Survival.Landing.Airplane.Interfaces
{
    public interface IAirplaneCameraController : ICameraController,
        ILogic<EAirplaneCameraLogicUnit>
    {
        void SetAimDirection(Vector2 direction);
        void SetRotation(Vector3 rotation);
    }
}
