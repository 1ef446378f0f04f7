/*
 * Points this object toward a waypoint given by OnDisplayWaypointHint. Showing clears the sprite,
 * fades it in over appearDuration and starts a routine that re-aims every frame until the target
 * is gone; hiding fades it out, then stops the routine and clears the sprite.
 */
using System.Collections;
using DG.Tweening;
using Jamming.EventBus;
using UnityEngine;

namespace Jamming.Player
{
    public class WaypointIndicator : MonoBehaviour, IEventReceiver<OnDisplayWaypointHint>
    {
        [SerializeField]
        private SpriteRenderer indicator;

        [SerializeField]
        private float appearDuration ;

        private Coroutine _directionRoutine;
        private Transform targetToShow;

        private void Awake()
        {
            EventBus.EventBus.Register(this);
        }

        private void OnDestroy()
        {
            EventBus.EventBus.UnRegister(this);
        }

        public void OnEvent(OnDisplayWaypointHint e)
        {
            // The target is stored even on hide, so a running routine aims at the new one during
            // the fade-out.
            targetToShow = e.waypoint;

            if (e.hide == false)
            {
                StartShowing();
                return;
            }

            StopShowing();
        }

        private void StartShowing()
        {
            // Kill an unfinished fade-out, so its completion cannot stop this routine, and start
            // from a fully clear colour so the fade always runs from 0 to 1.
            indicator.DOKill();
            HideSprite(); 
            _directionRoutine = StartCoroutine(ShowDirectionRoutine());
            indicator.DOFade(1f, appearDuration);
        }

        private void StopShowing()
        {
            indicator.DOFade(0f, appearDuration).
                OnComplete(()=>
                {
                    if (_directionRoutine != null)
                    {
                        StopCoroutine(_directionRoutine);
                    }
                    HideSprite();
                });
        } 

        private void HideSprite()
        {
            indicator.color = Color.clear; 
        }

        private IEnumerator ShowDirectionRoutine()
        {
            while (targetToShow != null)
            {
                // Waiting first and checking again catches a target destroyed during the frame.
                yield return new WaitForEndOfFrame();

                if (targetToShow == null)
                {
                    yield break;
                }
                
                var dir = targetToShow.position - transform.position;
                var angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
                // Subtracting 180 turns the sprite's -x side toward the target: a target straight
                // above gives 90, so a rotation of -90.
                transform.rotation = Quaternion.AngleAxis(angle-180, Vector3.forward);
            }
        }
 
    }
}
