/*
 * Full-screen map contract that is at once a logic object, a per-frame IUpdatable, a window and a
 * disposable. Initialize takes the player and a pair of Vector3 bounds named northEast and
 * southWest.
 */
using Engine.Extensions.Unity.Interfaces;
using Engine.Extensions.WindowController.Interfaces;
using Engine.LBV.Interfaces;
using GameCore.Game.Common.Characters.Player.Interfaces;
using GameCore.Game.Common.Map.FullScreen.Enums;
using System;
using UnityEngine;

namespace GameCore.Game.Common.Map.FullScreen.Interfaces
{
    public interface IFullScreenMap :
        ILogic<EFullScreenMapLogicUnit>,
        IUpdatable,
        IWindow,
        IDisposable
    {
        void Initialize(IPlayer player, Vector3 northEast, Vector3 southWest);
    }
}
