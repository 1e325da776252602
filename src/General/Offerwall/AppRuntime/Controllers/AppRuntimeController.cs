/*
 * Front for AppRuntimeStorage that exposes the launch count and whole seconds of run time, plus an
 * Enable switch that starts as true. The storage is created here from the prefs. Initialize and
 * the pause and quit hooks must be forwarded from outside for these numbers to change.
 */
using Engine.PluginWrappers.SecureData.PlayerPrefs.Interfaces;
using General.Offerwall.AppRuntime.Interfaces;
using General.Offerwall.AppRuntime.Storage.Controllers;
using General.Offerwall.AppRuntime.Storage.Interfaces;

namespace General.Offerwall.AppRuntime.Controllers
{
    public class AppRuntimeController : IAppRuntime
    {
        private readonly IAppRuntimeStorage _storage;

        public AppRuntimeController(IPlayerPrefsSecure playerPrefs)
        {
            _storage = new AppRuntimeStorage(playerPrefs);
            Enable = true;
        }

        public int NumberLaunch => _storage.GameLaunchCount;

        /// <summary>
        /// The cast truncates, so 59.9 seconds reads as 59.
        /// </summary>
        public int TotalTime => (int)_storage.TotalGameTimeRun;

        public bool Enable { get; private set; }

        public void Initialize()
        {
            _storage.Initialize();
        }

        public void SetEnable(bool enable)
        {
            Enable = enable;
        }

        public void OnApplicationPause(bool pauseStatus)
        {
            _storage.OnApplicationPause(pauseStatus);
        }

        public void OnApplicationQuit()
        {
            _storage.OnApplicationQuit();
        }
    }
}
