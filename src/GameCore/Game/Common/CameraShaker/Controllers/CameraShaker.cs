/*
 * Forwards shake requests to its view through the binder, passing the duration as the event
 * payload; BinderInitialize must run before Shake is called.
 */
using Engine.LBV.Interfaces;
using GameCore.Game.Common.CameraShaker.Enums;
using GameCore.Game.Common.CameraShaker.Interfaces;

namespace GameCore.Game.Common.CameraShaker.Controllers
{
    public class CameraShaker : ICameraShaker
    {
        private IBinder<ECameraShakerLogicUnit> _binder;
        
        public void BinderInitialize(IBinder<ECameraShakerLogicUnit> binder)
        {
            _binder = binder;
        }

        public void Shake(float duration)
        {
            _binder.InvokeEvent(ECameraShakerLogicUnit.Shake, duration);
        }
    }
}
