/*
 * Points an arrow at the angle received through the binder and fades it out linearly over one
 * second, starting fully hidden.
 */
using Engine.LBV.Interfaces;
using GameCore.Game.Common.DamageIndicator.Enums;
using UnityEngine;

namespace GameCore.Game.Common.DamageIndicator.View
{
    public class DamageIndicatorView : MonoBehaviour, IView<EDamageIndicatorLogicUnit>
    {
        private const float ShowTime = 1f;

        [SerializeField] private RectTransform _arrow;
        [SerializeField] private CanvasGroup _canvasGroup;

        private IBinder<EDamageIndicatorLogicUnit> _binder;
        private float _timeLeft;

        public void BinderInitialize(IBinder<EDamageIndicatorLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(EDamageIndicatorLogicUnit.ShowHit, ShowHit);
            _canvasGroup.alpha = 0f;
        }

        private void ShowHit(object someObject)
        {
            // The payload must be a boxed float. It is negated because a positive UI z rotation
            // turns counter-clockwise, while the heading grows clockwise when seen from above.
            _arrow.localEulerAngles = new Vector3(0, 0, -(float)someObject);
            _timeLeft = ShowTime;
            _canvasGroup.alpha = 1f;
        }

        private void Update()
        {
            if (_timeLeft <= 0f)
                return;

            _timeLeft -= Time.deltaTime;
            // Alpha follows the remaining fraction, so 0.5 s left gives 0.5; the clamp holds it at
            // 0 once the timer goes below zero, and the early return stops the updates after that.
            _canvasGroup.alpha = Mathf.Clamp01(_timeLeft / ShowTime);
        }

        public void OnDestroy()
        {
            _binder?.Dispose();
        }
    }
}
