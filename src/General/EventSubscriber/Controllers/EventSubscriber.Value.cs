/*
 * Keyed event hub in which each key holds a combined delegate that takes a value. Invoke passes
 * the value to every callback under the key unless SetEnable(false) has turned dispatch off.
 * Events raised while disabled are dropped, not queued.
 */
using System;
using System.Collections.Generic;
using General.EventSubscriber.Interfaces;

namespace General.EventSubscriber.Controllers
{
    public class EventSubscriber<TKey, TValue> : IEventSubscriber<TKey, TValue>
        where TKey : struct
    {
        private readonly Dictionary<TKey, Action<TValue>> _callbacks = new Dictionary<TKey, Action<TValue>>();
        private bool _isEnabled = true;

        public void SetEnable(bool enable)
        {
            _isEnabled = enable;
        }

        public void Subscribe(TKey inputEvent, Action<TValue> callback)
        {
            // A missing key leaves callbacks null, and null plus a delegate is that delegate, so
            // the first subscribe needs no special case. Subscribing the same callback twice makes
            // it run twice.
            _callbacks.TryGetValue(inputEvent, out var callbacks);
            _callbacks[inputEvent] = callbacks + callback;
        }

        public void Invoke(TKey buttonEvent, TValue value)
        {
            if (_isEnabled && _callbacks.TryGetValue(buttonEvent, out var callbacks))
                callbacks?.Invoke(value);
        }

        public void UnSubscribe(TKey inputEvent, Action<TValue> callback)
        {
            if (_callbacks.TryGetValue(inputEvent, out var callbacks))
                _callbacks[inputEvent] = callbacks - callback;
        }

        public void UnSubscribeAll()
        {
            _callbacks.Clear();
        }
    }
}
