/*
 * Binds the landing-area timer events to a GameTimeView, forwarding animation levels and
 * formatting the seconds left as minutes and seconds.
 */
using System;
using UnityEngine;
using LBV = Engine.LBV.Interfaces;
using GameCore.Game.Common.GameRound.Enums;

namespace GameCore.Game.Common.GameRound.Views
{
    public class GameRoundLandingAreaView : MonoBehaviour, LBV.IView<EGameRoundLandingAreaLogicUnit>
    {
        [SerializeField] private GameTimeView _timeView;

        private LBV.IBinder<EGameRoundLandingAreaLogicUnit> _binder;

        public void BinderInitialize(LBV.IBinder<EGameRoundLandingAreaLogicUnit> binder)
        {
            _binder = binder;

            // Both handlers expect boxed int payloads from the logic side.
            _binder.AddListenerObject(EGameRoundLandingAreaLogicUnit.SetTimeLeft, SetTimeLeft);
            _binder.AddListenerObject(EGameRoundLandingAreaLogicUnit.SetAnimationLevel, SetAnimationLevel);
        }

        private void SetAnimationLevel(object someObject)
        {
            var animationLevel = (int)someObject;
            _timeView.SetAnimationLevel(animationLevel);
        }

        private void SetTimeLeft(object someObject)
        {
            // For example, 125 s becomes 2 minutes and 5 seconds. TimeSpan.Minutes stays within
            // 0–59, so whole hours are not shown.
            var ts = TimeSpan.FromSeconds((int)someObject);
            _timeView.SetText(ts.Minutes, ts.Seconds);
        }

        public void OnDestroy()
        {
            // The binder is released when the object is destroyed; it is null if BinderInitialize
            // never ran.
            _binder?.Dispose();
        }
    }
}
