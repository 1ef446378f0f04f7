/*
 * Turns 2D trigger contacts with objects tagged Player into OnTrigger events on the event bus,
 * carrying this trigger and true on entry or false on exit. Subclasses override OnAreaEntered or
 * OnAreaLeft and call the base to keep the event.
 */
using Jamming.EventBus;
using UnityEngine;

namespace Jamming.Level.Triggers
{
    public  abstract class BaseTriggerItem : MonoBehaviour
    {
        private void OnTriggerEnter2D(Collider2D other)
        {
            if (other.CompareTag("Player") == false)
            {
                return;
            }
            
            OnAreaEntered(); 
        }

        private void OnTriggerExit2D(Collider2D other)
        {
            if (other.CompareTag("Player") == false)
            {
                return;
            }
            
            OnAreaLeft();
        }

        protected virtual void OnAreaEntered()
        {
            EventBus.EventBus.Raise(new OnTrigger(this, true));

        }

        protected virtual void OnAreaLeft()
        {
            EventBus.EventBus.Raise(new OnTrigger(this, false));
        }
    }
}
