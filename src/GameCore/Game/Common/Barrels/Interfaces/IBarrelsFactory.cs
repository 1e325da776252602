/*
 * Creates barrels, either a start barrel or one at a given position with given hp.
 */
using UnityEngine;

namespace GameCore.Game.Common.Barrels.Interfaces
{
    public interface IBarrelsFactory
    {
        IBarrel CreateBarrelStart();
        IBarrel CreateBarrel(Vector3 position, int hp);
    }
}
