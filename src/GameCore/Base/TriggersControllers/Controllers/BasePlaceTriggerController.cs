/*
 * Relays place-trigger enter and exit notifications from a binder to subscribers keyed by trigger
 * type. BinderInitialize must run before any notification can arrive, because it attaches the two
 * handlers. Each handler casts the payload to EBasePlaceTrigger, records it as CurrentPlaceTrigger
 * and invokes that trigger's subscribers with true on enter or false on exit. Dispose clears all
 * subscriptions.
 */
using System;
using Engine.LBV.Interfaces;
using GameCore.Base.TriggersControllers.Enums;
using GameCore.Base.TriggersControllers.Interfaces;
using General.EventSubscriber.Controllers;
using General.EventSubscriber.Interfaces;

namespace GameCore.Base.TriggersControllers.Controllers
{
    public class BasePlaceTriggerController : IBasePlaceTriggerController
    {
        private IBinder<EBasePlaceTriggerLogicUnit> _binder;
        private readonly IEventSubscriber<EBasePlaceTrigger, bool> _eventSubscriber;

        public BasePlaceTriggerController()
        {
            _eventSubscriber = new EventSubscriber<EBasePlaceTrigger, bool>();
        }

        /// <summary>
        /// Updated on both enter and exit, so after an exit it still names the trigger that was
        /// just left.
        /// </summary>
        public EBasePlaceTrigger CurrentPlaceTrigger { get; private set; }

        public void BinderInitialize(IBinder<EBasePlaceTriggerLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(EBasePlaceTriggerLogicUnit.OnTriggerEnter, OnTriggerEnter);
            _binder.AddListenerObject(EBasePlaceTriggerLogicUnit.OnTriggerExit, OnTriggerExit);
        }

        public void Subscribe(EBasePlaceTrigger baseTrigger, Action<bool> action)
        {
            _eventSubscriber.Subscribe(baseTrigger, action);
        }

        private void OnTriggerExit(object someObject)
        {
            // The binder payload must be a boxed EBasePlaceTrigger; any other type makes this cast
            // throw.
            CurrentPlaceTrigger = (EBasePlaceTrigger) someObject;
            _eventSubscriber.Invoke(CurrentPlaceTrigger, false);
        }

        private void OnTriggerEnter(object someObject)
        {
            CurrentPlaceTrigger = (EBasePlaceTrigger)someObject;
            _eventSubscriber.Invoke(CurrentPlaceTrigger, true);
        }
        
        public void Dispose()
        {
            _eventSubscriber.UnSubscribeAll();
        }
    }
}
