/*
 * Base for level-exit animations: subclasses implement Animate, and DelayedInvokeRoutine closes
 * the HUD at once, waits the given seconds, then opens the TransitionPanel with a 2-second
 * parameter.
 */
using System.Collections;
using Jamming.EventBus;
using Jamming.UI;
using UnityEngine;

namespace Jamming.Level
{
    public abstract class BaseLevelAnimator : MonoBehaviour
    {
        public abstract void Animate(System.Action callback);

        protected IEnumerator DelayedInvokeRoutine(float delay)
        {
            EventBus.EventBus<CloseWindowEvent>.Raise(new CloseWindowEvent("HUDPanel"));

            yield return new WaitForSeconds(delay);

            EventBus.EventBus<OpenWindowEvent>.Raise(new OpenWindowEvent("TransitionPanel", new TransitionPanelParams(2f)));
        }
    }
}
