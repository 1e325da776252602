/*
 * Runs a networked round countdown with escalating animation and beep cues. The master client
 * writes the round start time into the shared room property "roomRoundStartTime" and starts the
 * local timer. Other clients re-read that property every 2 s until it appears, then start their
 * timer with the elapsed network time already subtracted. Each whole-second change reported by
 * TimeRoundController updates the animation and sound levels, sends them and the time left through
 * the binder, and plays a peep. BinderInitialize must run before the first tick and Initialize
 * before CustomUpdate; Dispose returns the audio sources and drops all timer subscribers.
 */
using System;
using UnityEngine;
using General.Enums;
using LBV = Engine.LBV.Interfaces;
using Engine.Extensions.Unity.Interfaces;
using Engine.Extensions.AudioController.Interfaces;
using GameCore.Game.Common.GameRound.Enums;
using GameCore.Game.Common.GameRound.Interfaces;
using Network.Interfaces;
using Engine.Extensions.ConfigsProvider.Interfaces;

namespace GameCore.Game.Common.GameRound.Controller
{
    public class GameRoundController : IGameRoundController, LBV.ILogic<EGameRoundLogicUnit>, IApplicationPauseListener, IDisposable
    {
        private const string SoundPathTwoPeep = "TwoPeep";
        private const string SoundPathOnePeep = "OnePeep";

        /// <summary>
        /// Network time at or below this is treated as not yet available, so the master waits
        /// before stamping the start time.
        /// </summary>
        private const double TimeValueAroundZero = 0.0001;
        /// <summary>
        /// Seconds a non-master client waits between reads of the start-time property.
        /// </summary>
        private const float DelayBeforeGetNetworkTime = 2f;

        private readonly INetworkProperties _networkProperties;
        private readonly INetworkTimeProvider _networkTimeProvider;
        private readonly IConfigsProvider<EConfigProperty> _configsProvider;
        private readonly IAudioController _audioController;

        private readonly TimeRoundController _timeRoundController;

        private bool _isTimerInitialized;
        /// <summary>
        /// Ensures the master sets "C4" at most once for this controller.
        /// </summary>
        private bool _roomWasClosed;

        /// <summary>
        /// Seconds left on the timer at which the master sets the room property "C4" to "TRUE".
        /// </summary>
        private float _timeToCloseRoom;
        private float _roundDuration;

        /// <summary>
        /// Non-null only on a non-master client that has not yet read the start time; it counts
        /// down to the next read.
        /// </summary>
        private float? _getNetworkTimeTimer;

        /// <summary>
        /// Count of thresholds already crossed, used as the index of the next threshold to test.
        /// </summary>
        private int _currentAnimationLevel;
        private int _currentSoundsLevel;

        /// <summary>
        /// Seconds-left thresholds read from the first entry on, and at most one level advances per
        /// whole-second change. For example, {30, 10} gives level 1 at 30 s left and level 2 at 10
        /// s.
        /// </summary>
        private float[] _timeAnimationLevels;
        private float[] _timeSoundsLevels;

        private AudioSource _onePeepAudioSourse;
        private AudioSource _twoPeepAudioSourse;

        private LBV.IBinder<EGameRoundLogicUnit> _binder;

        public GameRoundController(INetworkProperties networkProperties, INetworkTimeProvider networkTimeProvider, IConfigsProvider<EConfigProperty> configsProvider, IAudioController audioController)
        {
            _networkProperties = networkProperties;
            _networkTimeProvider = networkTimeProvider;
            _configsProvider = configsProvider;
            _audioController = audioController;

            _timeRoundController = new TimeRoundController();
        }

        public bool RoundInProgress { get; private set; }
        public EGameMode CurrentGameMode { get; private set; }

        /// <summary>
        /// True while thresholds remain; a null array means the levels never change.
        /// </summary>
        private bool IsAnimationLevel => _timeAnimationLevels != null && _currentAnimationLevel < _timeAnimationLevels.Length;
        private bool IsSoundsLevel => _timeSoundsLevels != null && _currentSoundsLevel < _timeSoundsLevels.Length;

        public void BinderInitialize(LBV.IBinder<EGameRoundLogicUnit> binder)
        {
            _binder = binder;
        }

        /// <summary>
        /// Modes other than Deathmatch and Survival get a 999999 s round and a close time of 0, so
        /// the close check only passes once the timer reaches zero.
        /// </summary>
        public void Initialize(EGameMode currentGameMode)
        {
            CurrentGameMode = currentGameMode;
            RoundInProgress = true;

            if (CurrentGameMode == EGameMode.Deathmatch)
            {
                _roundDuration = _configsProvider.GetFloatValue(EConfigProperty.RoomRoundDurationDeathmatch);
                _timeToCloseRoom = _configsProvider.GetFloatValue(EConfigProperty.RoomTimeToCloseDeatmatch);
            }
            else if (CurrentGameMode == EGameMode.Survival)
            {
                _roundDuration = _configsProvider.GetFloatValue(EConfigProperty.RoomRoundDurationSurvival);
                _timeToCloseRoom = _configsProvider.GetFloatValue(EConfigProperty.RoomTimeToCloseSurvival);
            }
            else
            {
                _roundDuration = 999999;
                _timeToCloseRoom = 0;
            }

            // Both sources are held until Dispose returns them to the 2D audio controller.
            _onePeepAudioSourse = _audioController.AudioController2D.GetAudioSource(SoundPathOnePeep, 1);
            _twoPeepAudioSourse = _audioController.AudioController2D.GetAudioSource(SoundPathTwoPeep, 1);

            _timeRoundController.OnTimeChange += OnTimeChange;
            _timeRoundController.OnTimeComplited += OnTimeComplited;

            // The master starts its timer from CustomUpdate instead, once network time is
            // available.
            if (!_networkProperties.LocalPlayerIsMaster)
            {
                _getNetworkTimeTimer = DelayBeforeGetNetworkTime;
            }
        }

        /// <summary>
        /// Before the timer starts, CurrentTime is 0, so this returns the full duration. With a 300
        /// s round and 120.4 s left, it returns 179.6.
        /// </summary>
        public float GetTimePassed()
        {
            return _roundDuration - _timeRoundController.CurrentTime;
        }

        /// <summary>
        /// The action runs when the countdown reaches zero, alongside the internal completion
        /// handler; Dispose removes it.
        /// </summary>
        public void AddOnComplete(Action action)
        {
            _timeRoundController.OnTimeComplited += action;
        }

        /// <summary>
        /// Stops further updates and turns off the looping peep so it ends after its current play.
        /// </summary>
        public void GameOver()
        {
            RoundInProgress = false;
            SoundsStop();
        }

        /// <summary>
        /// The array is stored as passed; see _timeAnimationLevels for how entries are read.
        /// </summary>
        public void SetTimeAnimationLevels(params float[] timeAnimationLevels)
        {
            _timeAnimationLevels = timeAnimationLevels;
        }

        public void SetTimeSoundsLevels(params float[] timeSoundsLevels)
        {
            _timeSoundsLevels = timeSoundsLevels;
        }

        public void CustomUpdate(float deltaTime)
        {
            if (!RoundInProgress)
            {
                return;
            }

            // The master starts the timer once, only after network time is positive, and only if
            // no start time has been published yet. If the property already exists, this branch is
            // skipped and the master does not start a timer here.
            if (!_isTimerInitialized && _networkProperties.LocalPlayerIsMaster &&
                                        _networkTimeProvider.NetworkTime > TimeValueAroundZero &&
                                        _networkProperties.GetProperty("roomRoundStartTime") == null)
            {
                MasterSetTimePropertyAndStartTimer();
            }

            if (_timeRoundController.Enable)
            {
                _timeRoundController.CustomUpdate(deltaTime);

                // Checked every tick after the countdown advances. With a close time of 60, "C4"
                // is set on the first tick with 60 s or less left.
                if (_networkProperties.LocalPlayerIsMaster && !_roomWasClosed && _timeRoundController.CurrentTime <= _timeToCloseRoom)
                {
                    _networkProperties.SetProperty("C4", "TRUE");
                    _roomWasClosed = true;
                }
            }

            if (_getNetworkTimeTimer != null)
            {
                _getNetworkTimeTimer -= deltaTime;

                // Once the property appears, the timer starts and polling stops; until then the
                // delay is reloaded and the read is retried.
                if (_getNetworkTimeTimer <= 0)
                {
                    var propertyValue = _networkProperties.GetProperty("roomRoundStartTime");
                    if (propertyValue != null)
                    {
                        // The property value is unboxed as float, the type
                        // MasterSetTimePropertyAndStartTimer writes.
                        UpdateTimerValue((float)propertyValue);
                        _isTimerInitialized = true;
                        _getNetworkTimeTimer = null;
                    }
                    else
                    {
                        _getNetworkTimeTimer = DelayBeforeGetNetworkTime;
                    }
                }
            }
        }

        /// <summary>
        /// Frames are not counted while paused, so on resume the remaining time is recomputed from
        /// the shared start time.
        /// </summary>
        public void OnApplicationPause(bool pauseStatus)
        {
            if (RoundInProgress && _timeRoundController.Enable && !pauseStatus)
            {
                var propertyValue = _networkProperties.GetProperty("roomRoundStartTime");
                UpdateTimerValue((float)propertyValue);
            }
        }

        /// <summary>
        /// Remaining time is the duration minus the network time elapsed since the start. Duration
        /// 300, start 1000 and now 1045 give Start(255). If more than the duration has passed,
        /// Start clamps to 0 and completes at once.
        /// </summary>
        private void UpdateTimerValue(float startNetworkTime)
        {
            var passedTime = (float)_networkTimeProvider.NetworkTime - startNetworkTime;
            _timeRoundController.Start(_roundDuration - passedTime);
        }

        /// <summary>
        /// The flag is set first so this runs only once. SetTimer resets the timer instead of
        /// starting it if the duration is not positive.
        /// </summary>
        private void MasterSetTimePropertyAndStartTimer()
        {
            _isTimerInitialized = true;
            _networkProperties.SetProperty("roomRoundStartTime", (float)_networkTimeProvider.NetworkTime);
            _timeRoundController.SetTimer(_roundDuration);
        }

        /// <summary>
        /// At level 3 or above, one-peep loops, started once while its loop flag is off. Level 2
        /// plays two-peep on each second change, and level 1 plays one-peep on each change.
        /// </summary>
        private void PlaySound()
        {
            if (_onePeepAudioSourse == null || _twoPeepAudioSourse == null)
            {
                return;
            }

            if (_currentSoundsLevel > 2)
            {
                if(!_onePeepAudioSourse.loop)
                {
                    _onePeepAudioSourse.loop = true;
                    _onePeepAudioSourse.Play();
                }
            }
            else if (_currentSoundsLevel > 1)
            {
                _twoPeepAudioSourse.Play();
            }
            else if (_currentSoundsLevel > 0)
            {
                _onePeepAudioSourse.Play();
            }
        }

        /// <summary>
        /// Only the loop flags are cleared, so a looping clip finishes its current play instead of
        /// being cut off.
        /// </summary>
        private void SoundsStop()
        {
            if (_onePeepAudioSourse == null || _twoPeepAudioSourse == null)
            {
                return;
            }

            if (_onePeepAudioSourse.loop)
            {
                _onePeepAudioSourse.loop = false;
            }

            if (_twoPeepAudioSourse.loop)
            {
                _twoPeepAudioSourse.loop = false;
            }
        }

        /// <summary>
        /// Runs on every whole-second change. Levels are raised before the time is sent and before
        /// PlaySound, so the cue for the new level applies on this same second.
        /// </summary>
        private void OnTimeChange(int timeLeft)
        {
            if (IsAnimationLevel && timeLeft <= _timeAnimationLevels[_currentAnimationLevel])
            {
                // The level is incremented before sending, so crossing the first threshold sends
                // 1.
                _binder.InvokeEvent(EGameRoundLogicUnit.SetAnimationLevel, _currentAnimationLevel += 1);
            }

            if (IsSoundsLevel && timeLeft <= _timeSoundsLevels[_currentSoundsLevel])
            {
                _currentSoundsLevel++;
            }

            _binder.InvokeEvent(EGameRoundLogicUnit.SetTimeLeft, timeLeft);
            PlaySound();
        }

        /// <summary>
        /// Ends the round on this client and silences the looping peep; subscribers added through
        /// AddOnComplete are invoked by the same event.
        /// </summary>
        private void OnTimeComplited()
        {
            RoundInProgress = false;
            SoundsStop();     
        }

        /// <summary>
        /// Audio sources are returned only if Initialize obtained them, and the timer's events are
        /// cleared so no handler fires after disposal.
        /// </summary>
        public void Dispose()
        {
            if(_onePeepAudioSourse != null)
            {
                _audioController.AudioController2D.ReturnAudioSource(_onePeepAudioSourse);
            }

            if(_twoPeepAudioSourse != null)
            {
                _audioController.AudioController2D.ReturnAudioSource(_twoPeepAudioSourse);
            }

            _timeRoundController.Dispose();
        }
    }
}
