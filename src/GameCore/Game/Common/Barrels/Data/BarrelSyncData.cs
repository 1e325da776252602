/*
 * An unchangeable snapshot of a barrel's position and hit points, set once in the constructor.
 */
using UnityEngine;

namespace GameCore.Game.Common.Barrels.Data
{
    public class BarrelSyncData
    {
        public BarrelSyncData(Vector3 position, int hp)
        {
            Position = position;
            Hp = hp;
        }
        
        public Vector3 Position { get; }
        public int Hp { get; }
    }
}
