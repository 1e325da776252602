/*
 * Watches an online Photon connection and forces a disconnect, then calls the registered callback,
 * in two cases: ping stays above a limit for a set time, or the app resumes after a background
 * pause longer than a timeout. Photon's own connection failures also call that callback. With the
 * defaults (ping check off, limits at their type maximums), nothing fires until a caller
 * configures it.
 */
using System;
using Network.Interfaces;
using Photon;
using UnityEngine;

namespace Network.PhotonCloud
{
    public class PhotonDiconnectObserver : PunBehaviour, INetworkDiconnectObserver
    {
        private Action _onDisconnect;
        private int _maxPing = int.MaxValue;
        private float _pingTimeOut = 3f;
        private bool _disconnectByPing;
        private float _highPingTime;
        private float _backgroundTimeout = float.MaxValue;
        /// <summary>
        /// -1 means no pause is recorded, so a resume without a matching pause is ignored.
        /// </summary>
        private float _pauseStartTime = -1f;

        public void SetMaxPingForDisconnect(int maxPing, float timeOut = 3f)
        {
            _maxPing = maxPing;
            _pingTimeOut = timeOut;
            _highPingTime = 0f;
        }

        public void SetDisconnectBackgroundTimeout(float timeout)
        {
            _backgroundTimeout = timeout;
        }

        public void SetDisconnectByPingEnable(bool enable)
        {
            _disconnectByPing = enable;
            _highPingTime = 0f;
        }

        public void SetDisconnectCallback(Action onDisconnect)
        {
            _onDisconnect = onDisconnect;
        }

        public override void OnConnectionFail(DisconnectCause cause)
        {
            _onDisconnect?.Invoke();
        }

        public void Dispose()
        {
            _onDisconnect = null;
            _disconnectByPing = false;
            _pauseStartTime = -1f;
        }

        private void Update()
        {
            // Any frame where the check is off, the client is offline or not connected, or ping is
            // within the limit resets the timer. The limit must therefore be exceeded on
            // consecutive frames. Example: with a timeout of 3, ping is high for 2.5s, one normal
            // frame follows, and the count restarts from zero.
            if (!_disconnectByPing || !PhotonNetwork.connected || PhotonNetwork.offlineMode || PhotonNetwork.GetPing() <= _maxPing)
            {
                _highPingTime = 0f;
                return;
            }

            // Unscaled time keeps Time.timeScale changes from stretching or pausing the timeout.
            _highPingTime += Time.unscaledDeltaTime;
            if (_highPingTime >= _pingTimeOut)
                DisconnectAndNotify();
        }

        private void OnApplicationPause(bool paused)
        {
            if (paused)
            {
                _pauseStartTime = Time.realtimeSinceStartup;
                return;
            }

            if (_pauseStartTime < 0f)
                return;

            var timeInBackground = Time.realtimeSinceStartup - _pauseStartTime;
            _pauseStartTime = -1f;
            // Example: with a timeout of 10, a pause at 100s and a resume at 115s give 15 > 10, so
            // the client disconnects.
            if (timeInBackground > _backgroundTimeout && PhotonNetwork.connected && !PhotonNetwork.offlineMode)
                DisconnectAndNotify();
        }

        private void DisconnectAndNotify()
        {
            _highPingTime = 0f;
            PhotonNetwork.Disconnect();
            _onDisconnect?.Invoke();
        }
    }
}
