/*
 * Reads keyboard and mouse every frame and forwards what it sees to callbacks supplied through the
 * setup methods. Keys A, D, Space and H are read only while input is enabled. The enabled flag
 * changes only through ListenToInputEvent from the event bus and starts off. Left mouse clicks are
 * forwarded whether input is enabled or not.
 */
using Jamming.EventBus;
using System;
using UnityEngine;

namespace Jamming
{
    public class InputController : MonoBehaviour, IEventReceiver<ListenToInputEvent>
    {
        bool isActive;

        event Action<Vector2Int> OnMovement;
        event Action<Vector2> OnLMB;
        event Action OnActionDone;
        event Action OnHintPressed;

        void Awake()
        {
            EventBus.EventBus.Register(this);
        }

        void OnDestroy()
        {
            EventBus.EventBus.UnRegister(this);
        }

        /// <summary>
        /// Assignment replaces any earlier callbacks rather than adding to them.
        /// </summary>
        public void SetupMovement(Action<Vector2Int> onMove, Action<Vector2> onMouseClick, Action onAction)
        {
            OnMovement = onMove;
            OnLMB = onMouseClick;
            OnActionDone = onAction;
        }

        public void SetupHint(Action onHint)
        {
            OnHintPressed = onHint;
        }

        void EnableInput(bool enabled)
        {
            isActive = enabled;
        }

        void Update()
        {
            if (isActive)
            {
                ReadMove();
                ReadJump();
                ReadHint();
            }
            
            // Input.mousePosition is converted to Vector2, so the screen position is passed
            // without z.
            if (Input.GetMouseButtonDown(0))
            {
                OnLMB?.Invoke(Input.mousePosition);
            }
        }

        /// <summary>
        /// Held keys fire every frame; with both held, right and then left are sent in the same
        /// frame.
        /// </summary>
        void ReadMove()
        {
            if (Input.GetKey(KeyCode.D))
            {
                OnMovement?.Invoke(Vector2Int.right);
            }
            if (Input.GetKey(KeyCode.A))
            {
                OnMovement?.Invoke(Vector2Int.left);
            }
        }

        /// <summary>
        /// Fires once per press, reusing the movement callback with an upward vector.
        /// </summary>
        void ReadJump()
        {
            if (Input.GetKeyDown(KeyCode.Space))
            {
                OnMovement?.Invoke(Vector2Int.up);
            }
        }

        void ReadHint()
        {
            if (Input.GetKeyDown(KeyCode.H))
            {
                OnHintPressed?.Invoke();
            }
        }

        public void OnEvent(ListenToInputEvent e)
        {
            EnableInput(e.enabled);
        }
    }
}
