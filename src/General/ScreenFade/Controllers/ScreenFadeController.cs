/*
 * Drives a full-screen fade as a state machine that CustomUpdate advances: Begin* calls start
 * fading toward opaque and Finish* calls start fading back, each queueing a completion callback.
 * Every update recomputes the 0..1 value from elapsed time and pushes it through the binder, so
 * BinderInitialize must run before the first update. When the value reaches its end, the state
 * settles and the queued callbacks run once.
 */
using System;
using System.Collections.Generic;
using Engine.Extensions.Unity.Interfaces;
using Engine.LBV.Interfaces;
using General.ScreenFade.Enums;
using General.ScreenFade.Interfaces;
using UnityEngine;

namespace General.ScreenFade.Controllers
{
    public class ScreenFadeController : IScreenFadeController
    {
        private const float FadeFastTime = 1.0f;
        private const float FadeLongTime = 3.0f;

        private EScreenFadeState _fadeState = EScreenFadeState.Unfaded;

        private float _timeTotal;
        private float _timeCounter;
        private float _value;
        /// <summary>
        /// Holds the callbacks queued for the transition in progress; null entries are allowed and
        /// are skipped when invoked.
        /// </summary>
        private List<Action> _fadeCompleteCallback;
        private IBinder<EScreenFadeLogicUnit> _binder;

        public ScreenFadeController()
        {
            _fadeCompleteCallback = new List<Action>();
        }

        public bool IsFaded => _fadeState == EScreenFadeState.Faded;

        public bool IsUnfaded => _fadeState == EScreenFadeState.Unfaded;

        private float Value
        {
            get { return _value; }
            set
            {
                // Clamping makes the end checks in CustomUpdate exact, because any overshoot
                // becomes exactly 1 or 0.
                _value = Mathf.Clamp01(value);
                _binder.InvokeEvent(EScreenFadeLogicUnit.SetFadeValue, _value);
            }
        }

        public void BinderInitialize(IBinder<EScreenFadeLogicUnit> binder)
        {
            _binder = binder;
        }

        public void BeginFastFade(Action completeCallback, bool immediatelyFade = false)
        {
            BeginFadeInternal(FadeFastTime, immediatelyFade, completeCallback);
        }

        public void BeginLongFade(Action completeCallback, bool immediatelyFade = false)
        {
            BeginFadeInternal(FadeLongTime, immediatelyFade, completeCallback);
        }

        public void FinishFastFade(Action completeCallback)
        {
            FinishFadeInternal(FadeFastTime, completeCallback);
        }

        public void FinishLongFade(Action completeCallback = null)
        {
            FinishFadeInternal(FadeLongTime, completeCallback);
        }

        private void BeginFadeInternal(float time, bool immediatelyFade, Action completeCallback)
        {
            // Reversing an unfade drops its pending callbacks, so they are never invoked.
            if (_fadeState == EScreenFadeState.UnfadeInProgress)
            {
                _fadeCompleteCallback.Clear();
            }

            _fadeCompleteCallback.Add(completeCallback);

            // A repeat request while already fading only adds its callback; the timer keeps
            // running with its original duration.
            if (_fadeState != EScreenFadeState.FadeInProgres)
            {
                // With a zero total, the first update with a positive deltaTime divides to
                // positive infinity, which Clamp01 turns into 1, so the fade ends on that update.
                _timeTotal = immediatelyFade ? 0.0f : time;
                _timeCounter = 0.0f;
                _fadeState = EScreenFadeState.FadeInProgres;
            }
        }

        private void FinishFadeInternal(float time, Action completeCallback)
        {
            if (_fadeState == EScreenFadeState.FadeInProgres)
            {
                _fadeCompleteCallback.Clear();
            }

            _fadeCompleteCallback.Add(completeCallback);

            if (_fadeState != EScreenFadeState.UnfadeInProgress)
            {
                _timeTotal = time;
                _timeCounter = 0.0f;
                _fadeState = EScreenFadeState.UnfadeInProgress;
            }
        }

        public void CustomUpdate(float deltaTime)
        {
            if (_fadeState == EScreenFadeState.FadeInProgres)
            {
                // For a long fade of 3 seconds with steps of 0.5, the value goes 0.17, 0.33 and so
                // on, and the sixth update reaches 3/3 = 1, so the state becomes Faded.
                Value = (_timeCounter += deltaTime) / _timeTotal;
                if (Value == 1f)
                {
                    _fadeState = EScreenFadeState.Faded;
                    FadeCompliteCallbacksInvoke();
                }
            }
            else if (_fadeState == EScreenFadeState.UnfadeInProgress)
            {
                Value = 1f - (_timeCounter += deltaTime) / _timeTotal;
                if (Value == 0f)
                {
                    _fadeState = EScreenFadeState.Unfaded;
                    FadeCompliteCallbacksInvoke();
                }
            }
        }

        private void FadeCompliteCallbacksInvoke()
        {
            // The list is swapped out before invoking, so a callback that starts another fade
            // queues into the fresh list instead of changing the one being enumerated.
            List<Action> callbacksCopy = _fadeCompleteCallback;
            _fadeCompleteCallback = new List<Action>();

            foreach (Action action in callbacksCopy)
            {
                action?.Invoke();
            }
        }
    }
}
