/*
 * Text trigger. On entry it opens the HUD text panel with a message, a skip option, an auto-close
 * delay and an inspector-assigned action. On leaving the area it asks for the panel to be closed.
 */
using Jamming.EventBus;
using Jamming.UI;
using UnityEngine;
using UnityEngine.Events;

namespace Jamming.Level.Triggers
{
    public class TextPanelOpener: BaseTriggerItem
    {
        [SerializeField] private string messageText;
        [SerializeField] private bool canSkip;
        [SerializeField] private float delayBeforeAutoClose;
        
        [SerializeField] private UnityEvent action;
        
        protected override void OnAreaEntered()
        {
            base.OnAreaEntered();
            EventBus<OpenWindowEvent>.Raise(
                new OpenWindowEvent("HUDTextPanel",
                    new HUDTextParams(messageText, () =>
                        {
                            action?.Invoke();
                        },
                        canSkip, true, delayBeforeAutoClose)));
        }

        protected override void OnAreaLeft()
        {
            base.OnAreaLeft();
            
            EventBus<CloseWindowEvent>.Raise(
                new CloseWindowEvent("HUDTextPanel"));
        }
    }
}
