/*
 * Contract for receiving typed struct events from the event bus.
 */
namespace Jamming.EventBus
{
    public interface IEventReceiver<T> : IEventReceiverBase where T : struct, IEvent
    {
        void OnEvent(T e);
    }
}
