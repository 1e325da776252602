/*
 * Chooses, from fixed candidate points around a centre, the one with the fewest recorded character
 * positions inside a radius. The constructor builds the candidates: the centre, then 6 directions
 * on each of 3 rings, for 19 points in all. Callers add positions with AddPointXY or AddPointXZ
 * and then call GetMinPoints.
 */
using System.Collections.Generic;
using GameCore.Game.Common.Characters.Interfaces;
using UnityEngine;

namespace GameCore.Game.Survival.DeathArea.Controllers
{
	public class DeathAreaFinderPoints
	{
		private const int CountSectors = 6;

		private const int CountIterations = 3;

		private float _radiusArea;

		private List<Vector2> _checkPoints;
		
		private List<Vector2> _characterPoints;

		public DeathAreaFinderPoints(Vector2 aroundPosition, float radiusArea, float maxShift, int capacityCharacters = 15)
		{
			_radiusArea = radiusArea;

			// 360 / 6 gives 60 degrees, stored in radians because Mathf.Cos and Mathf.Sin take
			// radians.
			float sectorAngle = (360f / CountSectors) * Mathf.Deg2Rad;
			
			_checkPoints = new List<Vector2>(CountIterations * CountSectors + 1) { aroundPosition };
			// The rings are evenly spaced out to maxShift. For example, maxShift 30 puts the rings
			// at 10, 20 and 30.
			float shiftStep = maxShift / CountIterations;
			for (int i = 0; i < CountIterations; i++)
			{
				float currentShift = shiftStep * (i + 1);
				for (int j = 0; j < CountSectors; j++)
				{
					float currentAngle = sectorAngle * j;
					Vector2 shift = new Vector2(Mathf.Cos(currentAngle), Mathf.Sin(currentAngle)) * currentShift;
					_checkPoints.Add(aroundPosition + shift);
				}
			}

			_characterPoints = new List<Vector2>(capacityCharacters);
		}
		
		public void AddPointXY(Vector3 point)
		{
			// The implicit Vector3 to Vector2 conversion keeps x and y and drops z.
			_characterPoints.Add(point);
		}
		
		public void AddPointXZ(Vector3 point)
		{
			_characterPoints.Add(new Vector2(point.x, point.z));
		}

		public Vector3 GetMinPoints()
		{
			int minAverage = int.MaxValue;
			int indexMin = 0;

			for (int i = 0; i < _checkPoints.Count; i++)
			{
				int averageCountForPoint = 0;
				for (int j = 0; j < _characterPoints.Count; j++)
				{
					float diffX = _characterPoints[j].x - _checkPoints[i].x;
					float diffY = _characterPoints[j].y - _checkPoints[i].y;

					// Squared distances are compared, so no square root is needed. The test is
					// strict, so a character exactly on the radius is not counted.
					if ((diffX * diffX + diffY * diffY) < (_radiusArea * _radiusArea))
					{
						averageCountForPoint += 1;
						// Once this candidate's count passes the best so far, it cannot win, so
						// counting stops early.
						if (averageCountForPoint > minAverage)
						{
							break;
						}
					}
				}

				// Strict less-than means the earlier candidate wins a tie. With no characters
				// added, every count is 0 and the centre at index 0 is returned.
				if (averageCountForPoint < minAverage)
				{
					minAverage = averageCountForPoint;
					indexMin = i;
				}
			}

			// The Vector2 converts implicitly to a Vector3 with z set to 0.
			return _checkPoints[indexMin];
		}
	}
}
