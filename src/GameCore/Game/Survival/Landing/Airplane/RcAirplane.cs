using UnityEngine;

namespace GameCore.Game.Survival.Landing.Airplane
{
    /// <summary>
    /// Marker component whose transform AirplaneController uses as the camera parent.
    /// </summary>
    public class RcAirplane : MonoBehaviour
    {
    }
}
