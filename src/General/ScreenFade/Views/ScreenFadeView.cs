/*
 * Applies fade values received from the binder to the CanvasGroup alpha on this GameObject, and
 * disposes the binder when destroyed.
 */
using Engine.LBV.Interfaces;
using General.ScreenFade.Enums;
using UnityEngine;

namespace General.ScreenFade.Views
{
    public class ScreenFadeView : MonoBehaviour, IView<EScreenFadeLogicUnit>
    {
        private CanvasGroup _canvasGroup;
        private IBinder<EScreenFadeLogicUnit> _binder;

        public void BinderInitialize(IBinder<EScreenFadeLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(EScreenFadeLogicUnit.SetFadeValue, SetFadeValue);

            _canvasGroup = GetComponent<CanvasGroup>();
        }

        private void SetFadeValue(object someObject)
        {
            // The payload must be a boxed float; any other type throws here.
            float value = (float) someObject;
            _canvasGroup.alpha = value;
        }

        public void OnDestroy()
        {
            _binder?.Dispose();
        }
    }
}
