/*
 * A countdown in seconds driven by CustomUpdate. It reports each change of the truncated
 * whole-second value through OnTimeChange and raises OnTimeComplited when the time reaches zero,
 * after which it stops. Start sets the remaining time directly, and SetTimer starts only for
 * positive values, otherwise resetting.
 */
using Engine.Extensions.Unity.Interfaces;
using System;
using UnityEngine;

namespace GameCore.Game.Common.GameRound.Controller
{
    public class TimeRoundController : IUpdatable, IDisposable
    {
        private bool _enable;
        /// <summary>
        /// The last whole second reported. It is -1 when idle, so the next value set, even 0,
        /// counts as a change and is reported.
        /// </summary>
        private int _currentTimeInt;
        private float _currentTime;

        public TimeRoundController()
        {
            _currentTimeInt = -1;
            _currentTime = 0;
        }

        public event Action OnTimeComplited;
        public event Action<int> OnTimeChange;

        public float CurrentTime => _currentTime;
        public bool Enable => _enable;

        /// <summary>
        /// Zero or negative input resets the timer instead of starting it, so completion is not
        /// raised.
        /// </summary>
        public void SetTimer(float timer)
        {
            if (timer > 0)
            {
                Start(timer);
            }
            else
            {
                Reset();
            }
        }

        /// <summary>
        /// Start(0) or a negative time clamps to 0 and raises completion immediately.
        /// </summary>
        public void Start(float time)
        {
            _enable = true;
            SetCurrentTime(time);
        }

        /// <summary>
        /// SetIntTime(0) reports 0 unless 0 was already the last value; resetting to -1 afterwards
        /// makes the next start report its first second.
        /// </summary>
        public void Reset()
        {
            _enable = false;
            _currentTime = 0;
            SetIntTime(0);
            _currentTimeInt = -1;
        }

        public void SetEnable(bool enable)
        {
            _enable = enable;
        }

        public void CustomUpdate(float deltaTime)
        {
            if (_enable)
            {
                SetCurrentTime(_currentTime - deltaTime);
            }
        }

        /// <summary>
        /// Listeners hear only actual changes of the whole-second value.
        /// </summary>
        private void SetIntTime(int value)
        {
            if (_currentTimeInt != value)
            {
                _currentTimeInt = value;
                OnTimeChange?.Invoke(value);
            }
        }

        /// <summary>
        /// Negative values clamp to 0, and the whole second is truncated, so 59.7 reports 59.
        /// Reaching 0 disables the timer before raising completion, so CustomUpdate raises it only
        /// once per run.
        /// </summary>
        private void SetCurrentTime(float value)
        {
            _currentTime = value;
            if (_currentTime < 0)
            {
                _currentTime = 0;
            }

            SetIntTime((int)_currentTime);
            if (_currentTime == 0)
            {
                _enable = false;
                OnTimeComplited?.Invoke();
            }
        }

        /// <summary>
        /// Drops all subscribers, including those added from outside.
        /// </summary>
        public void Dispose()
        {
            OnTimeComplited = null;
            OnTimeChange = null;
        }
    }
}
