using System;
using System.Collections.Generic;
using System.Reflection;

namespace Jamming.EventBus
{
    /// <summary>
    /// Delivers events of one type to its receivers, once each and in registration order.
    /// </summary>
    public static class EventBus<T> where T : struct, IEvent
    {
        private static readonly List<IEventReceiver<T>> _receivers = new List<IEventReceiver<T>>();

        public static void Register(IEventReceiver<T> receiver)
        {
            if (!_receivers.Contains(receiver))
            {
                _receivers.Add(receiver);
            }
        }

        public static void UnRegister(IEventReceiver<T> receiver)
        {
            _receivers.Remove(receiver);
        }

        /// <summary>
        /// Goes through a copy, so receivers may register or unregister while the event is raised.
        /// </summary>
        public static void Raise(T e)
        {
            foreach (var receiver in _receivers.ToArray())
            {
                receiver.OnEvent(e);
            }
        }
    }

    /// <summary>
    /// Registers an object on the bus of every event type it receives.
    /// </summary>
    public static class EventBus
    {
        public static void Register(object receiver)
        {
            Call(receiver, nameof(EventBus<LoadLevelEvent>.Register));
        }

        public static void UnRegister(object receiver)
        {
            Call(receiver, nameof(EventBus<LoadLevelEvent>.UnRegister));
        }

        public static void Raise<T>(T e) where T : struct, IEvent
        {
            EventBus<T>.Raise(e);
        }

        private static void Call(object receiver, string method)
        {
            foreach (var type in receiver.GetType().GetInterfaces())
            {
                if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(IEventReceiver<>))
                {
                    typeof(EventBus<>).MakeGenericType(type.GetGenericArguments())
                        .GetMethod(method, BindingFlags.Public | BindingFlags.Static)
                        .Invoke(null, new[] { receiver });
                }
            }
        }
    }
}
