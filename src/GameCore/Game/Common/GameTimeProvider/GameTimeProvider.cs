/*
 * Provides a game clock based on Unity's Time.time, offset to follow network time across pauses.
 * After Initialize, it waits each frame until network time becomes positive, records that server
 * time together with the local time, and stops updating. On each resume, it sets the offset so
 * GameTime advances as far as the server clock has since that point.
 */
using Engine.Extensions.Unity.Interfaces;
using Engine.Extensions.Unity.UnityEventMediator.Interfaces;
using Network.Interfaces;
using System;
using UnityEngine;

namespace GameCore.Game.Common.GameTimeProvider
{
    public class GameTimeProvider : IGameTimeProvider, IApplicationPauseListener, IUpdatable, IDisposable
    {
        private readonly IUnityEventMediator _unityEventMediator;
        private readonly INetworkTimeProvider _networkTimeProvider;

        private float _deltaTime;
        private float _clientTimeOnStart;
        private double _serverTimeOnStart;

        public GameTimeProvider(INetworkTimeProvider networkTimeProvider, IUnityEventMediator unityEventMediator)
        {
            _unityEventMediator = unityEventMediator;
            _networkTimeProvider = networkTimeProvider;
        }

        /// <summary>
        /// Returns 0 until the first positive network time has been captured.
        /// </summary>
        public float GameTime => IsInitialized ? Time.time + _deltaTime : 0;
        public bool IsInitialized { get; private set; }

        public void Initialize()
        {
            // Both registrations are required: the update captures the baseline, and the pause
            // listener corrects drift afterwards.
            _unityEventMediator.Register((IApplicationPauseListener)this);
            _unityEventMediator.Register((IUpdatable)this);
        }

        public void CustomUpdate(float deltaTime)
        {
            _serverTimeOnStart = _networkTimeProvider.NetworkTime;
            // Keeps polling while network time is 0; the first positive reading fixes the baseline
            // and ends updates.
            if (_serverTimeOnStart > 0)
            {
                _clientTimeOnStart = Time.time;
                _unityEventMediator.UnRegister((IUpdatable)this);
                IsInitialized = true;
            }
        }

        public void OnApplicationPause(bool pauseStatus)
        {
            if (!pauseStatus && IsInitialized)
            {
                var serverTimeNow = _networkTimeProvider.NetworkTime;
                var serverDelta = (float)(serverTimeNow - _serverTimeOnStart);
                var clientTimeDelta = Time.time - _clientTimeOnStart;

                // If the server advanced 100 s since the baseline but Time.time advanced only 90
                // s, the offset becomes 10 and GameTime becomes Time.time + 10.
                _deltaTime = serverDelta - clientTimeDelta;
            }
        }

        public void Dispose()
        {
            _unityEventMediator.UnRegister((IApplicationPauseListener)this);

            // The updatable was already unregistered once initialization succeeded, so it is
            // unregistered here only otherwise.
            if (!IsInitialized)
            {
                _unityEventMediator.UnRegister((IUpdatable)this);
            }
        }
    }
}
