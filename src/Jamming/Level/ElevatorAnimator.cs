/*
 * Shows the elevator collider's object, then tweens the elevator down to local y -30 over
 * elevatorModeDuration and runs the callback when it arrives. The base routine opens the
 * transition panel after 4 seconds, so with the default 6-second move the transition starts before
 * the callback.
 */
using DG.Tweening;
using Jamming.EventBus;
using UnityEngine;

namespace Jamming.Level
{
    public class ElevatorAnimator : BaseLevelAnimator
    {
        [SerializeField]
        private GameObject elevatorGO;
        
        [SerializeField]
        private BoxCollider2D elevatorCol;

        [SerializeField] private float elevatorModeDuration = 6;

        public override void Animate(System.Action callback)
        {
            elevatorCol.gameObject.SetActive(true);
            
            elevatorGO.transform.DOLocalMoveY(-30, elevatorModeDuration).
                OnComplete(()=>
                {
                    callback?.Invoke();
                });
            
            StartCoroutine(DelayedInvokeRoutine(4));
        }
        

        
    }
}
