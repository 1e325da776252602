/*
 * Death-area data sent with the SetDeathArea map event: position and radius in map units, plus the
 * angle, length and midpoint of the line to the player.
 */
using UnityEngine;

namespace GameCore.Game.Common.Map.FullScreen.Data
{
    public class DeathAreaInfo
    {
        public Vector2 Position { get; set; }
        
        public float Radius { get; set; }

        public float DirectionAngle { get; set; }
        
        public float DirectionLength { get; set; }
        
        public Vector2 DirectionPosition { get; set; }

        /// <summary>
        /// DirectionPosition is left out of the string.
        /// </summary>
        public override string ToString() => 
            $"Position {Position}; Radius {Radius}; Angle {DirectionAngle}; Length {DirectionLength}";
    }
}
