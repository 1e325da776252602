/*
 * Exposes a read-only Unity Vector3 Position property.
 */
using UnityEngine;

namespace General.Interfaces
{
    public interface IHavePosition
    {
        Vector3 Position { get; }
    }
}
