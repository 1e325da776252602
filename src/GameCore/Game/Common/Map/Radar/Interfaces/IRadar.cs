/*
 * Radar contract with the same four base interfaces and the same Initialize signature as
 * IFullScreenMap, so both can be set up from one player and bounds pair.
 */
using Engine.Extensions.Unity.Interfaces;
using Engine.Extensions.WindowController.Interfaces;
using Engine.LBV.Interfaces;
using GameCore.Game.Common.Characters.Player.Interfaces;
using GameCore.Game.Common.Map.Radar.Enums;
using System;
using UnityEngine;

namespace GameCore.Game.Common.Map.Radar.Interfaces
{
    public interface IRadar :
        ILogic<ERadarLogicUnit>,
        IUpdatable,
        IWindow,
        IDisposable
    {
        void Initialize(IPlayer player, Vector3 northEast, Vector3 southWest);
    }
}
