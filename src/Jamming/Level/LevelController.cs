/*
 * Reacts to trigger events and to level outcomes. Each OnTrigger from a trigger listed in its
 * array deactivates that trigger's object, whether the player entered or left. A successful
 * elevator or puzzle runs the assigned animator and, once its callback fires, raises
 * LoadLevelEvent for level 1 or level 2 respectively; the failure handlers only log.
 */
using System.Linq;
using Jamming.EventBus;
using Jamming.Level.Triggers;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Jamming.Level
{
    public class LevelController : MonoBehaviour, IEventReceiver<OnTrigger>
    {
        [SerializeField]
        private BaseTriggerItem[] triggers;
        
        [SerializeField]
        private BaseLevelAnimator levelAnimator;
        
        private void Awake()
        {
            EventBus.EventBus.Register(this);
        }

        private void OnDestroy()
        {
            EventBus.EventBus.UnRegister(this);
        }

        public void OnEvent(OnTrigger e)
        {
            // Contains matches by reference, so triggers raised by objects not in this array are
            // ignored.
            if (triggers.Contains(e.trigger))
            {
                e.trigger.gameObject.SetActive(false);
            }
            
        }
        
        public void HandleElevatorSuccessful()
        {
            Debug.Log("moving to next lvl");
            levelAnimator.Animate(OnSlideOver);

            void OnSlideOver()
            {
                EventBus.EventBus<LoadLevelEvent>.Raise(new LoadLevelEvent(1));
            }
        }

        public void HandleElevatorFailed()
        {
            Debug.Log("bruh");
        }

        public void HandlePuzzleSuccessful()
        {
            Debug.Log("Puzzle completed");
            levelAnimator.Animate(OnDoorOpened);
            
            void OnDoorOpened()
            {
                EventBus.EventBus<LoadLevelEvent>.Raise(new LoadLevelEvent(2));
            }
        }

        public void HandlePuzzleFailed()
        {
            Debug.Log("Damage recived");
        }

    }
}
