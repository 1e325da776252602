/*
 * Counts app launches and total run time in seconds, stored in secure player prefs. Initialize
 * counts the current launch and starts a session clock. Pausing or quitting adds the session's
 * seconds to the saved total and stops the clock, and resuming starts it again. TotalGameTimeRun
 * adds the running session to the saved total.
 */
using System;
using Engine.PluginWrappers.SecureData.PlayerPrefs.Interfaces;
using General.Offerwall.AppRuntime.Storage.Interfaces;

namespace General.Offerwall.AppRuntime.Storage.Controllers
{
    public class AppRuntimeStorage : IAppRuntimeStorage
    {
        private const string LaunchCountKey = "AppRuntime.LaunchCount";
        private const string TotalTimeKey = "AppRuntime.TotalTime";

        private readonly IPlayerPrefsSecure _playerPrefs;

        private float _savedTotalTime;
        private DateTime? _sessionStart;

        public AppRuntimeStorage(IPlayerPrefsSecure playerPrefs)
        {
            _playerPrefs = playerPrefs;
        }

        public int GameLaunchCount { get; private set; }

        public float TotalGameTimeRun => _savedTotalTime + GetSessionTime();

        public void Initialize()
        {
            // Each Initialize raises the counter and writes it back, so calling it twice counts
            // two launches.
            GameLaunchCount = _playerPrefs.GetInt(LaunchCountKey, 0) + 1;
            _savedTotalTime = _playerPrefs.GetFloat(TotalTimeKey, 0f);
            _sessionStart = DateTime.UtcNow;

            _playerPrefs.SetInt(LaunchCountKey, GameLaunchCount);
            _playerPrefs.Save();
        }

        public void OnApplicationPause(bool pauseStatus)
        {
            // Resuming restarts the clock only when a pause stopped it, so a resume without a
            // pause keeps the running session.
            if (pauseStatus)
            {
                SaveSessionTime();
            }
            else if (_sessionStart == null)
            {
                _sessionStart = DateTime.UtcNow;
            }
        }

        public void OnApplicationQuit()
        {
            SaveSessionTime();
        }

        private float GetSessionTime()
        {
            return _sessionStart.HasValue ? (float)(DateTime.UtcNow - _sessionStart.Value).TotalSeconds : 0f;
        }

        private void SaveSessionTime()
        {
            _savedTotalTime += GetSessionTime();
            _sessionStart = null;
            _playerPrefs.SetFloat(TotalTimeKey, _savedTotalTime);
            _playerPrefs.Save();
        }
    }
}
