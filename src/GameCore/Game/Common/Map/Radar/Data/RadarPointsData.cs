/*
 * Per-frame buffer passed from the radar controller to its view. ShowedPoints pairs each marker
 * with its radar-unit position, HiddenPoints lists markers to switch off, and Crear empties both
 * lists for reuse.
 */
namespace GameCore.Game.Common.Map.Radar.Data
{
  using System.Collections.Generic;
  using UnityEngine;
  using GameCore.Game.Common.Map.View;

  public class RadarPointsData
  {
	public List<MapPointView> HiddenPoints;

	public List<KeyValuePair<MapPointView, Vector2>> ShowedPoints;

	public RadarPointsData()
	{
	  HiddenPoints = new List<MapPointView>();
	  ShowedPoints = new List<KeyValuePair<MapPointView, Vector2>>();
	}

	public void Crear()
	{
	  HiddenPoints.Clear();
	  ShowedPoints.Clear();
	}
  }
}
