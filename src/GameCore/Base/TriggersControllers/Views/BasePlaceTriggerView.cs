/*
 * Forwards the enter and exit events of the scene's place trigger items to a binder as
 * OnTriggerEnter or OnTriggerExit, carrying the trigger's EBasePlaceTrigger value.
 */
using GameCore.Base.TriggersControllers.Enums;
using Engine.LBV.Interfaces;
using UnityEngine;

namespace GameCore.Base.TriggersControllers.Views
{
    public class BasePlaceTriggerView : MonoBehaviour, IView<EBasePlaceTriggerLogicUnit>
    {
        [SerializeField]
        private BasePlaceTriggerItem[] _placeTriggers;

        private IBinder<EBasePlaceTriggerLogicUnit> _binder;

        public void BinderInitialize(IBinder<EBasePlaceTriggerLogicUnit> binder)
        {
            _binder = binder;
        }

        /// <summary>
        /// Items are subscribed in Start, and OnTriggerAction uses _binder without a null check, so
        /// BinderInitialize must have been called before any item fires.
        /// </summary>
        private void Start()
        {
            foreach (var placeTrigger in _placeTriggers)
            {
                placeTrigger.OnTriggerAction += OnTriggerAction;
            }
        }

        private void OnTriggerAction(EBasePlaceTrigger basePlaceTrigger, bool state)
        {
            if (state)
            {
                _binder.InvokeEvent(EBasePlaceTriggerLogicUnit.OnTriggerEnter, basePlaceTrigger);
            }
            else
            {
                _binder.InvokeEvent(EBasePlaceTriggerLogicUnit.OnTriggerExit, basePlaceTrigger);
            }
        }

        /// <summary>
        /// Null items are skipped when unsubscribing, and the binder is disposed only if one was
        /// set.
        /// </summary>
        public void OnDestroy()
        {
            foreach (var placeTrigger in _placeTriggers)
            {
                if (placeTrigger != null)
                    placeTrigger.OnTriggerAction -= OnTriggerAction;
            }

            _binder?.Dispose();
        }
    }
}
