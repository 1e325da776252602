/*
 * Window logic for the purchase-in-progress overlay. Show and Close only forward an event through
 * the binder to the view, so BinderInitialize must come before either call.
 */
using Engine.Extensions.WindowController.Interfaces;
using Engine.LBV.Interfaces;
using GameCore.Lobby.PurchaseInProgress.Enums;
using GameCore.Lobby.PurchaseInProgress.Interfaces;

namespace GameCore.Lobby.PurchaseInProgress.Controllers
{
    public class PurchaseInProgressController : IPurchaseInProgressController, IWindow, ILogic<EPurchaseInProgressLogicUnit>
    {        
        private IBinder<EPurchaseInProgressLogicUnit> _binder;

        public void BinderInitialize(IBinder<EPurchaseInProgressLogicUnit> binder)
        {
            _binder = binder;         
        }

        public void Show()
        {
            _binder.InvokeEvent(EPurchaseInProgressLogicUnit.Show, null);            
        }

        public void Close()        
        {
            _binder.InvokeEvent(EPurchaseInProgressLogicUnit.Close, null);            
        }

        public void OnDestroy()
        {
            // The null check lets OnDestroy run even if no binder was ever set.
            _binder?.Dispose();
        }
    }
}
