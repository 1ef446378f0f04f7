/*
 * Event payload that turns listening to input on or off.
 */
namespace Jamming.EventBus
{
    public struct ListenToInputEvent:IEvent
    {
        public bool enabled;

        public ListenToInputEvent(bool listenToInput)
        {
            enabled = listenToInput;
        }
    }
}
