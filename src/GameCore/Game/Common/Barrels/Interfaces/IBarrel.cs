/*
 * Declares a barrel with hit points and a position. Explode takes the bullet owner's id, and
 * OnExplosion passes the barrel and an int to listeners.
 */
using System;
using Engine.LBV.Interfaces;
using GameCore.Game.Common.Barrels.Enums;
using UnityEngine;

namespace GameCore.Game.Common.Barrels.Interfaces
{
    public interface IBarrel : ILogic<EBarrelLogicUnit>
    {
        event Action<IBarrel, int> OnExplosion;

        int Hp { get; }
        Vector3 Position { get; }

        void SetPosition(Vector3 position);
        void Explode(int bulletOwnerId);
        void Despawn();
    }
}
