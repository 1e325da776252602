/*
 * Forwards show and close requests for the base windows to a binder as Open and Close events with
 * no payload. BaseWindowsView listens on a binder of the same unit type and reacts to these
 * events.
 */
using Engine.Extensions.WindowController.Interfaces;
using Engine.LBV.Interfaces;
using GameCore.Base.BaseWindows.Interfaces;
using GameCore.Base.BaseWindows.Enums;

namespace GameCore.Base.BaseWindows.Controllers
{
    public class BaseWindowsController : IBaseWindowsController
    {
        #region Fields

        private IBinder<EBaseWindowsLogicUnit> _binder;

        #endregion


        #region Methods

        /// <summary>
        /// Must run before Show or Close, since both use the stored binder.
        /// </summary>
        public void BinderInitialize(IBinder<EBaseWindowsLogicUnit> binder)
        {
            _binder = binder;
        }

        public void Show()
        {
            _binder.InvokeEvent(EBaseWindowsLogicUnit.Open, null);
        }

        public void Close()
        {
            _binder.InvokeEvent(EBaseWindowsLogicUnit.Close, null);
        }

        #endregion
    }
}
