/*
 * Runs the networked landing-area countdown. Its lifecycle mirrors the round timer, using the
 * "roomLandingAreaStartTime" property, the RoomLandingAreaDuration setting and the survival close
 * time. The master stamps the start time and starts its timer from CustomUpdate. Other clients
 * read the property once, 2 s after Initialize, through a coroutine. Whole-second changes are
 * forwarded to the binder as time left, with no sounds or level thresholds.
 */
using System;
using System.Collections;
using UnityEngine;
using LBV = Engine.LBV.Interfaces;
using Engine.Extensions.Unity.Interfaces;
using Engine.Extensions.Unity.UnityApi.Interfaces;
using GameCore.Game.Common.GameRound.Enums;
using GameCore.Game.Common.GameRound.Interfaces;
using Network.Interfaces;
using Engine.Extensions.ConfigsProvider.Interfaces;
using General.Enums;

namespace GameCore.Game.Common.GameRound.Controller
{
    public class GameRoundLandingAreaController : IGameRoundLandingAreaController, LBV.ILogic<EGameRoundLandingAreaLogicUnit>, IApplicationPauseListener, IDisposable
    {
        private const double TimeValueAroundZero = 0.0001;
        private const float DelayBeforeGetNetworkTime = 2f;

        private readonly INetworkProperties _networkProperties;
        private readonly INetworkTimeProvider _networkTimeProvider;
        private readonly IUnityAPI _unityAPI;
        private readonly IConfigsProvider<EConfigProperty> _configsProvider;

        private readonly TimeRoundController _timeRoundController;

        private bool _isTimerInitialized;
        private bool _roomWasClosed;

        private float _timeToCloseRoom;
        private float _landingAreaDuration;

        private LBV.IBinder<EGameRoundLandingAreaLogicUnit> _binder;

        public GameRoundLandingAreaController(INetworkProperties networkProperties, INetworkTimeProvider networkTimeProvider, IConfigsProvider<EConfigProperty> configsProvider, IUnityAPI unityAPI)
        {
            _networkProperties = networkProperties;
            _networkTimeProvider = networkTimeProvider;
            _configsProvider = configsProvider;
            _unityAPI = unityAPI;

            _timeRoundController = new TimeRoundController();
        }

        public bool RoundInProgress { get; private set; }

        public void BinderInitialize(LBV.IBinder<EGameRoundLandingAreaLogicUnit> binder)
        {
            _binder = binder;
        }

        public void Initialize()
        {
            RoundInProgress = true;

            // The close threshold always comes from the survival setting here.
            _timeToCloseRoom = _configsProvider.GetFloatValue(EConfigProperty.RoomTimeToCloseSurvival);
            _landingAreaDuration = _configsProvider.GetFloatValue(EConfigProperty.RoomLandingAreaDuration);

            if (!_networkProperties.LocalPlayerIsMaster)
            {
                // A one-shot delayed read; unlike the round controller, there is no retry if the
                // property is still absent.
                _unityAPI.StartCoroutineDelegate(UpdateTimerFromPropertyDelay());
            }

            _timeRoundController.OnTimeChange += OnTimeChange;
            _timeRoundController.OnTimeComplited += OnTimeComplited;

            // Resets the view's animation to level 0, so BinderInitialize must have been called
            // before Initialize.
            _binder.InvokeEvent(EGameRoundLandingAreaLogicUnit.SetAnimationLevel, 0);
        }

        public void AddOnComplete(Action action)
        {
            _timeRoundController.OnTimeComplited += action;
        }

        public void GameOver()
        {
            RoundInProgress = false;
        }

        public void CustomUpdate(float deltaTime)
        {
            if (RoundInProgress == false)
            {
                return;
            }

            // The master starts once, only after network time is positive and only if no landing
            // start time exists yet.
            if (!_isTimerInitialized && _networkProperties.LocalPlayerIsMaster &&
                                        _networkTimeProvider.NetworkTime > TimeValueAroundZero &&
                                        _networkProperties.GetProperty("roomLandingAreaStartTime") == null)
            {
                MasterSetTimePropertyAndStartTimer();
            }

            if (_timeRoundController.Enable)
            {
                _timeRoundController.CustomUpdate(deltaTime);

                // Once the landing timer falls to the close time, the master sets "C4" a single
                // time.
                if (_networkProperties.LocalPlayerIsMaster && !_roomWasClosed && _timeRoundController.CurrentTime <= _timeToCloseRoom)
                {
                    _networkProperties.SetProperty("C4", "TRUE");
                    _roomWasClosed = true;
                }
            }
        }

        /// <summary>
        /// On resume, the remaining time is recomputed from the shared start time, since paused
        /// frames were not counted.
        /// </summary>
        public void OnApplicationPause(bool pauseStatus)
        {
            if (RoundInProgress && _timeRoundController.Enable && !pauseStatus)
            {
                UpdateTimerFromProperty();
            }
        }

        /// <summary>
        /// After the delay, the timer is read only if the phase is still running, but the
        /// initialized flag is set either way.
        /// </summary>
        private IEnumerator UpdateTimerFromPropertyDelay()
        {
            yield return new WaitForSeconds(DelayBeforeGetNetworkTime);

            if (RoundInProgress)
            {
                UpdateTimerFromProperty();
            }

            _isTimerInitialized = true;
        }

        /// <summary>
        /// Throws if the start time has not been published. With a 60 s duration and 5 s elapsed,
        /// the timer restarts at 55.
        /// </summary>
        private void UpdateTimerFromProperty()
        {
            var propertyValue = _networkProperties.GetProperty("roomLandingAreaStartTime");
            if (propertyValue == null)
            {
                throw new Exception("Error. Network property roomLandingAreaStartTime is null.");
            }

            var passedTime = (float)_networkTimeProvider.NetworkTime - (float)propertyValue;
            _timeRoundController.Start(_landingAreaDuration - passedTime);
        }

        /// <summary>
        /// The flag is set first so this runs once; the published start time lets non-masters
        /// compute elapsed time.
        /// </summary>
        private void MasterSetTimePropertyAndStartTimer()
        {
            _isTimerInitialized = true;
            _networkProperties.SetProperty("roomLandingAreaStartTime", (float)_networkTimeProvider.NetworkTime);
            _timeRoundController.SetTimer(_landingAreaDuration);
        }

        /// <summary>
        /// Each whole-second change is sent to the view unchanged.
        /// </summary>
        private void OnTimeChange(int timeLeft)
        {
            _binder.InvokeEvent(EGameRoundLandingAreaLogicUnit.SetTimeLeft, timeLeft);
        }

        /// <summary>
        /// Ends the phase on this client; later CustomUpdate calls return immediately.
        /// </summary>
        private void OnTimeComplited()
        {
            RoundInProgress = false;
        }

        public void Dispose()
        {
            _timeRoundController.Dispose();
        }
    }
}
