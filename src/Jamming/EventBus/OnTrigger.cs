/*
 * Event telling receivers that a trigger item was entered or left.
 */
using Jamming.Level.Triggers;

namespace Jamming.EventBus
{
    public struct OnTrigger : IEvent
    {
        public BaseTriggerItem trigger;
        public bool entered;

        /// <summary>
        /// Leaving out `entered` makes the event mean the area was left.
        /// </summary>
        public OnTrigger(BaseTriggerItem trigger, bool entered = false)
        {
            this.trigger = trigger;
            this.entered = entered;
        }
    }
}
