using Jamming.EventBus;
using Jamming.UI;
using UnityEngine;
using UnityEngine.Events;

namespace Jamming.Level.Triggers
{
    public class PuzzlePanelOpener : BaseTriggerItem
    {
        [SerializeField] private string panelHeaderText;
        [SerializeField] private int number;
        [SerializeField] private UnityEvent OnSuccess;
        [SerializeField] private UnityEvent OnFail;
        
        protected override void OnAreaEntered()
        {
            base.OnAreaEntered();
            // Runs every time the area is entered. The null check covers an unassigned event.
            OnSuccess?.Invoke();
        }

        protected override void OnAreaLeft()
        {
            base.OnAreaLeft();
        }
    }
}
