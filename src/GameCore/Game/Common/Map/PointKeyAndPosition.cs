/*
 * Pairs a map point view with a 2D position; both are fixed in the constructor.
 */
using GameCore.Game.Common.Map.View;
using UnityEngine;

namespace GameCore.Game.Common.Map
{
    public class PointKeyAndPosition
    {
        public PointKeyAndPosition(MapPointView point, Vector2 position)
        {
            Point = point;
            Position = position;
        }

        public MapPointView Point { get; }

        public Vector2 Position { get; }
    }
}
