/*
 * Opens the phone fix panel while the player is inside the trigger area and asks for it to be
 * closed on leaving.
 */
using Jamming.EventBus;
using Jamming.UI;

namespace Jamming.Level.Triggers
{
    public class PhonePanelOpener : BaseTriggerItem
    {
        protected override void OnAreaEntered()
        {
            base.OnAreaEntered();
            EventBus<OpenWindowEvent>.Raise(
                new OpenWindowEvent("PhoneFixPanel", new PhoneFixPanelParams()));        }

        protected override void OnAreaLeft()
        {
            base.OnAreaLeft();
            // The name must match the open request for the close to reach the same panel.
            EventBus<CloseWindowEvent>.Raise(new CloseWindowEvent("PhoneFixPanel"));        }
    }
}
