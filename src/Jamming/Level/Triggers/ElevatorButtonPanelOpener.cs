/*
 * While the player stands in the trigger, shows a ButtonPanel with a header and two labelled
 * buttons whose clicks invoke the serialized UnityEvents; leaving closes the panel. The base calls
 * run first, so OnTrigger is raised before the panel request.
 */
using Jamming.EventBus;
using Jamming.UI;
using UnityEngine;
using UnityEngine.Events;

namespace Jamming.Level.Triggers
{
    public class ElevatorButtonPanelOpener : BaseTriggerItem
    {
        [SerializeField]
        private string headerTxt;
        
        [SerializeField]
        private string leftBtnText;
        
        [SerializeField]
        private string rightBtnText;
        
        [SerializeField]
        private UnityEvent onLeftClick;

        [SerializeField]
        private UnityEvent onRightClick;

        protected override void OnAreaEntered()
        {
            base.OnAreaEntered();
            
            // The lambdas read the UnityEvents at click time, so listeners added after entry still
            // run.
            EventBus.EventBus<OpenWindowEvent>.Raise(new OpenWindowEvent("ButtonPanel", new ButtonPanelParams(headerTxt, new BtnParams(leftBtnText, ()=>
                {
                    onLeftClick?.Invoke();
                })
                , new BtnParams(rightBtnText, () =>
                {
                    onRightClick?.Invoke();
                }))));
        }

        protected override void OnAreaLeft()
        {
            base.OnAreaLeft();
            EventBus.EventBus<CloseWindowEvent>.Raise(new CloseWindowEvent("ButtonPanel"));
        }
    }
}
