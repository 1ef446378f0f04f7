/*
 * Fades the door sprite to transparent over fadeDuration, then hides its object and runs the
 * callback; meanwhile the base routine closes the HUD and opens the transition panel 0.2 seconds
 * in.
 */
using DG.Tweening;
using Jamming.EventBus;
using Jamming.UI;
using UnityEngine;

namespace Jamming.Level
{
    public class DoorAnimator  : BaseLevelAnimator
    {
        [SerializeField]
        private SpriteRenderer doorRenderer;

        [SerializeField] private float fadeDuration = 3;
        
        public override void Animate(System.Action callback)
        {
            doorRenderer.DOFade(0f, fadeDuration).
                OnComplete(() =>
                {
                    doorRenderer.gameObject.SetActive(false);

                    callback?.Invoke();
                });

            StartCoroutine(DelayedInvokeRoutine(.2f));
        }
 
    }
}
