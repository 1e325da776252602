/*
 * Initializes the radar and the full-screen map with the same player and the same north-east and
 * south-west corner points.
 */
using UnityEngine;
using Zenject;

namespace GameCore.Game.Common.EntitiesBuilders.Builders
{
    public class MapBuilder : Interfaces.IMapBuilder
    {
        private Map.Radar.Interfaces.IRadar _radar;
        private Map.FullScreen.Interfaces.IFullScreenMap _screenMap;

        public MapBuilder(Map.Radar.Interfaces.IRadar rader, Map.FullScreen.Interfaces.IFullScreenMap screenMap)
        {
            _radar = rader;
            _screenMap = screenMap;
        }

        public void Build(Characters.Player.Interfaces.IPlayer player, Vector3 northEast, Vector3 southWest)
        {
            _radar.Initialize(player, northEast, southWest);
            _screenMap.Initialize(player, northEast, southWest);
        }
    }
}
