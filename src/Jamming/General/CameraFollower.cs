/*
 * A follow object that eases toward the current player. It registers for the level-loaded event in
 * Awake and unregisters in OnDestroy. Each level load resets the player, the target and the
 * offset.
 */
using Jamming.EventBus;
using Jamming.Player;
using UnityEngine;
using UnityEngine.Serialization;

namespace Jamming.General
{
    public class CameraFollower : MonoBehaviour, IEventReceiver<OnLevelLoadedEvent>
    {
        [SerializeField] private Camera mainCam;
        
        [SerializeField] private PlayerController playerController;
        [SerializeField] private Transform targetToFollow;

        [SerializeField] private float followSpeed;
        
        
        private Vector3 _cameraOffset;
        /// <summary>
        /// Stays false until the first level-loaded event, so FixedUpdate never reads a null target
        /// before then.
        /// </summary>
        private bool _isEnabled;
        
        private void Awake()
        {
            EventBus<OnLevelLoadedEvent>.Register(this);
        }

        private void OnDestroy()
        {
            EventBus<OnLevelLoadedEvent>.UnRegister(this);
        }

        private void SetActivePlayer(PlayerController player)
        {
            playerController = player;
            _isEnabled = true;
        }

        private void SetTargetToFollow(Transform target)
        {
            targetToFollow = target;
            // The offset is taken once at load time from the camera's current position relative to
            // the player, and it keeps that framing while following.
            _cameraOffset = mainCam.transform.position - targetToFollow.position;

        }

        private void FixedUpdate()
        {
            if (!_isEnabled)
                return;

            // Inside FixedUpdate, Time.deltaTime gives the fixed step. With followSpeed 5 and a
            // 0.02 s step, t = 0.1, so each step closes 10% of the remaining gap.
            transform.position = Vector3.Lerp(transform.position,
                targetToFollow.position + _cameraOffset, Time.deltaTime * followSpeed);
        }


        public void OnEvent(OnLevelLoadedEvent e)
        {
            SetActivePlayer(e.currentPlayer);
            SetTargetToFollow(e.currentPlayer.transform);
        }
    }
}
