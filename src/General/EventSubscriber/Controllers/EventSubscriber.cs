/*
 * Parameterless form of the keyed event hub. Each key holds a combined Action, and dispatch is
 * gated by SetEnable; events raised while disabled are dropped.
 */
using System;
using System.Collections.Generic;
using General.EventSubscriber.Interfaces;

namespace General.EventSubscriber.Controllers
{
    public class EventSubscriber<TKey> : IEventSubscriber<TKey>
        where TKey : struct
    {
        private readonly Dictionary<TKey, Action> _callbacks = new Dictionary<TKey, Action>();
        private bool _isEnabled = true;

        public void SetEnable(bool enable)
        {
            _isEnabled = enable;
        }

        public void Subscribe(TKey inputEvent, Action callback)
        {
            _callbacks.TryGetValue(inputEvent, out var callbacks);
            _callbacks[inputEvent] = callbacks + callback;
        }

        public void Invoke(TKey buttonEvent)
        {
            if (_isEnabled && _callbacks.TryGetValue(buttonEvent, out var callbacks))
                callbacks?.Invoke();
        }

        public void UnSubscribe(TKey inputEvent, Action callback)
        {
            // Removing the last callback stores null under the key instead of removing the key;
            // Invoke's null check skips that entry.
            if (_callbacks.TryGetValue(inputEvent, out var callbacks))
                _callbacks[inputEvent] = callbacks - callback;
        }

        public void UnSubscribeAll()
        {
            _callbacks.Clear();
        }
    }
}
