/*
 * Two generic subscriber contracts keyed by a struct type such as an enum: one for parameterless
 * callbacks and one that passes a TValue to each callback. Both offer enabling, subscribe and
 * unsubscribe per key, invocation, and removal of all subscriptions.
 */
using System;

namespace General.EventSubscriber.Interfaces
{
    #region

    #endregion

    public interface IEventSubscriber<TKey>
        where TKey : struct
    {
        void SetEnable(bool enable);

        void Subscribe(TKey inputEvent, Action callback);

        void Invoke(TKey buttonEvent);

        void UnSubscribe(TKey inputEvent, Action callback);

        void UnSubscribeAll();
    }

    public interface IEventSubscriber<TKey, TValue>
        where TKey : struct
    {
        void SetEnable(bool enable);

        void Subscribe(TKey inputEvent, Action<TValue> callback);

        void Invoke(TKey buttonEvent, TValue value);

        void UnSubscribe(TKey inputEvent, Action<TValue> callback);

        void UnSubscribeAll();
    }
}
