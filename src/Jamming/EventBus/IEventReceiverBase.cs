namespace Jamming.EventBus
{
    /// <summary>
    /// Common base of every IEventReceiver, so the non-generic bus can take any receiver.
    /// </summary>
    public interface IEventReceiverBase
    {
    }
}
