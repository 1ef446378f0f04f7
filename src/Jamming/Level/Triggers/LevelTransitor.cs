/*
 * Level-exit trigger. Entering it opens the transition panel at once and raises the load event for
 * nextLevelIndex after transitionDelay seconds. By default that is 1 s into a 2 s transition
 * animation.
 */
using DG.Tweening;
using Jamming.EventBus;
using Jamming.General;
using Jamming.UI;
using UnityEngine;

namespace Jamming.Level.Triggers
{
    public class LevelTransitor : BaseTriggerItem
    {
        [SerializeField] private int nextLevelIndex;
        [SerializeField] private float transitionAnimationDuration = 2f;
        [SerializeField] private float transitionDelay = 1f;
       protected override void OnAreaEntered()
        {
            base.OnAreaEntered();
            
            // Invoke uses the method's name as a string, so renaming LoadLevel would break this
            // call silently.
            Invoke(nameof(LoadLevel), transitionDelay);
            EventBus<OpenWindowEvent>.Raise(
                new OpenWindowEvent("TransitionPanel", new TransitionPanelParams(transitionAnimationDuration)));

        }

        protected override void OnAreaLeft()
        {
            base.OnAreaLeft();
        }

        private void LoadLevel()
        {
            EventBus<LoadLevelEvent>.Raise(new LoadLevelEvent(nextLevelIndex));
        }
    }
}
