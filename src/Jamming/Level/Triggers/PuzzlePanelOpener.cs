/*
 * Puzzle trigger. On entry it opens the puzzle panel with a header, a number, and fail and success
 * callbacks. These forward to UnityEvents that are set up in the inspector. Leaving the area does
 * not close the panel.
 */
using Assets.Project.Scripts.UI;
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
            // The null checks cover an unassigned event.
            EventBus<OpenWindowEvent>.Raise(new OpenWindowEvent(PuzzlePanel.PrefabName,
                new PuzzlePanelParams(panelHeaderText, number, () => OnFail?.Invoke(), () => OnSuccess?.Invoke())));
        }

        protected override void OnAreaLeft()
        {
            base.OnAreaLeft();
        }
    }
}
