namespace Jamming.EventBus
{
    /// <summary>
    /// Marks a struct as an event that can travel on the bus.
    /// </summary>
    public interface IEvent
    {
    }
}
