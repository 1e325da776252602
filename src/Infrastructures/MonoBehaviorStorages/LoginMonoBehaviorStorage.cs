/*
 * Exposes the login scene's FPS display, which LoginInfrastructure finds and toggles at startup.
 */
using UnityEngine;

namespace Infrastructures.MonoBehaviorStorages
{
    public class LoginMonoBehaviorStorage : MonoBehaviour
    {
        public Unity.FPSDisplay FpsDisplay;
    }
}
