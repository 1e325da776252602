/*
 * Disposable death area that is also a logic object. It exposes show state, diameter and position
 * with an OnChangeShow event, and Initialize takes a start size. Run and CheckPointInRadius
 * complete it.
 */
using Engine.LBV.Interfaces;
using GameCore.Game.Survival.DeathArea.Data;
using System;
using GameCore.Game.Survival.DeathArea.Enums;
using UnityEngine;

namespace GameCore.Game.Survival.DeathArea.Interfaces
{
    public interface IDeathAreaController :
        ILogic<EDeathAreaLogicUnit>,
        IDisposable
    {
        event Action<bool> OnChangeShow;

        bool IsShow { get; }
        float Diameter { get; }
        Vector3 Position { get; }

        void Initialize(float startSize);
        void Run();
        bool CheckPointInRadius(Vector3 point);
    }
}
