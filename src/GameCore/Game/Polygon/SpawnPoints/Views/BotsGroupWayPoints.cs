/*
 * Serializable inspector data: start and finish scene objects, paired, with the pairs grouped per
 * bots group.
 */
using System;
using UnityEngine;

namespace GameCore.Game.Polygon.SpawnPoints.Views
{
    [Serializable]
    public class SpawnPointsForWayPair
    {
        public GameObject StartPoint;
        public GameObject FinishPoint;
    }

    [Serializable]
    public class BotsGroupWayPoints
    {
         public SpawnPointsForWayPair[] SpawnPointsPairs;
    }
}
