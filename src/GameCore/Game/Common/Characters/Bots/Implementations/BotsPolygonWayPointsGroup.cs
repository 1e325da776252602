/*
 * Pairs each bot of a way group with a spawn point and a way point by list position, requires the
 * two lists to be the same length, and returns each bot's pair on request.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameCore.Game.Common.Characters.Bots.Interfaces;

namespace GameCore.Game.Common.Characters.Bots.Implementations
{
    public class BotsPolygonWayPointsGroup : IBotsPolygonWayPointsGroup
    {
        /// <summary>
        /// Maps each bot to its (spawn point, way point) pair; it is filled once, in the
        /// constructor.
        /// </summary>
        private readonly IDictionary<IBot, KeyValuePair<SpawnPointInfo, SpawnPointInfo>> _wayBotsWithTheirPoints;
        private readonly IList<KeyValuePair<SpawnPointInfo, SpawnPointInfo>> _wayPoints;
        private readonly IList<IBot> _bots;

        public BotsPolygonWayPointsGroup(IList<KeyValuePair<SpawnPointInfo, SpawnPointInfo>> wayPoints, IList<IBot> bots)
        {
            _wayPoints = wayPoints;
            _bots = bots;
            _wayBotsWithTheirPoints = new Dictionary<IBot, KeyValuePair<SpawnPointInfo, SpawnPointInfo>>();

            // The count check runs before binding, so a mismatch throws before any pair is stored.
            if (_wayPoints.Count != _bots.Count)
            {
                throw new Exception("Error. Bots count should be equal to points count");
            }
            
            BindBotsWithPoints();
        }

        /// <summary>
        /// Recounted on every read by walking all bots in the group.
        /// </summary>
        public int BotsAliveCount => _bots.Count(b => b.Model.IsLive);

        private void BindBotsWithPoints()
        {
            for (int i = 0; i < _bots.Count; i++)
            {
                // Bot i gets pair i; because the dictionary is keyed by bot, the same bot listed
                // twice makes Add throw ArgumentException.
                _wayBotsWithTheirPoints.Add(_bots[i], _wayPoints[i]);
            }
        }

        public IList<IBot> GetBotsInGroup()
        {
            return _bots;
        }

        public KeyValuePair<SpawnPointInfo, SpawnPointInfo> GetPointForBot(IBot bot)
        {
            // An unknown bot throws rather than returning a default pair.
            if (_wayBotsWithTheirPoints.ContainsKey(bot))
            {
                return _wayBotsWithTheirPoints[bot];
            }
            
            throw new Exception("Error. There is no point for this bot");
        }
    }
}
