/*
 * Turns input into 2D physics forces and picks an animation on each physics step. Input callbacks
 * registered in SetupPlayer add into _resultingDirection. FixedUpdate then applies that sum as one
 * force, limits speed, sets facing and chooses the animation, and finally clears the sum and the
 * falling flag. One ground circle decides whether vertical force and ground clamping apply; a
 * second circle, at groundPointLanded, gates the move and idle states.
 */
using Jamming.EventBus;
using Jamming.Level.Triggers;
using UnityEngine;

namespace Jamming.Player
{
	public class PlayerController : MonoBehaviour
	{
		[SerializeField] private Rigidbody2D rigidbody;
		[SerializeField] private AnimationController animationController;

		[Header("Модифікатор сили стрибка")]
		[SerializeField] private float jumpModifier;
		[Header("Модифікатор прискорення")]
		[SerializeField] private float accelerationModifier;
		[Header("Максимальна швидкість гравця")]
		[SerializeField] private float speedThreshold;
		[Header("Область взаємодії з інтерактабл елементами")]
		[SerializeField] private float interactionArea;
		[SerializeField] private Transform groundPoint;
		[SerializeField] private float groundPointRadius;
		[SerializeField] private LayerMask groundLayer;
		[SerializeField] private Transform groundPointLanded;
		[SerializeField] private float groundPointRaduisLanded;

		private Vector2 _resultingDirection;
		private InputController inputCtr;
		private bool _hintVisible;

		private bool _isFalling;

		private const string _idle = "idle";
		private const string _move = "move";
		private const string _jump = "jump";
		private const string _falling = "fall";

		public void SetupPlayer(InputController inputCtr)
		{
			this.inputCtr = inputCtr;
			this.inputCtr.SetupMovement(OnMove, OnClick, OnInteract);
			this.inputCtr.SetupHint(OnHint);

			EventBus<ListenToInputEvent>.Raise(new ListenToInputEvent(true));
		}

		/// <summary>
		/// Up is scaled by jumpModifier and every other direction by accelerationModifier. Calls
		/// add up until the next step, so two right inputs with accelerationModifier 5 give (10,
		/// 0).
		/// </summary>
		private void OnMove(Vector2Int direction)
		{
			if (direction == Vector2Int.up)
			{
				_resultingDirection += (Vector2)direction * jumpModifier;
			}
			else
			{
				_resultingDirection += (Vector2)direction * accelerationModifier;
			}
		}

		private void FixedUpdate()
		{
			var onTheGround = IsOnTheGround();
			if (!onTheGround)
			{
				// Upward force is dropped while airborne, so a jump only pushes while the ground
				// circle touches groundLayer.
				_resultingDirection.y = 0;
			}

			rigidbody.AddForce(_resultingDirection);
			// Facing flips only beyond ±0.15 horizontal speed; anything slower keeps the last
			// rotation.
			if (rigidbody.velocity.x > 0.15f)
					animationController.transform.eulerAngles = new Vector3(0,180,0);
			else if (rigidbody.velocity.x  < -0.15f)
				animationController.transform.eulerAngles = new Vector3(0,0,0);
			
				
			rigidbody.velocity = GetClampedVelocity(onTheGround);

			HandleFalling(rigidbody.velocity, onTheGround);

			if (Mathf.Abs(rigidbody.velocity.x) > 0.15f)
			{
				EventBus<PlaySound>.Raise(new PlaySound(SoundType.walk1));
			}

			CheckAnimationToSet(rigidbody.velocity, _resultingDirection.y > 0, onTheGround);

			// Input is consumed once per step, and _isFalling only lasts for this step's animation
			// choice.
			_resultingDirection = Vector2.zero;
			_isFalling = false;
		}

		private void HandleFalling(Vector2 velocity, bool onTheGround)
		{
			if (!onTheGround)
			{
				_isFalling = velocity.y < -0.2f;
			}
		}

		private Vector2 GetClampedVelocity(bool onGround)
		{
			var velocity = rigidbody.velocity;
			Vector2 clampedVelocity = Vector2.ClampMagnitude(rigidbody.velocity, speedThreshold);
			if (onGround)
			{
				// On the ground the whole vector is clamped but only its x is kept: threshold 5
				// and velocity (8, 6) give (4, 6).
				return new Vector2(clampedVelocity.x, velocity.y);
			}

			// In the air x becomes its signed square root, so -9 becomes -3 and 0.25 becomes 0.5.
			float clampToRootX = Mathf.Sqrt(Mathf.Abs(velocity.x));
			if (velocity.x < 0)
			{
				clampToRootX *= -1;
			}

			return new Vector2(clampToRootX, velocity.y);
		}

		private bool IsOnTheGround()
		{
			return Physics2D.OverlapCircle(groundPoint.position,
				groundPointRadius, groundLayer);
		}

		private bool Landed=>Physics2D.OverlapCircle(groundPointLanded.position,
			groundPointRaduisLanded, groundLayer);

		private void CheckAnimationToSet(Vector2 velocity, bool isJumping, bool onGround)
		{
			// The order of checks sets priority: idle at rest, then jump, fall, move, and idle
			// when slow and landed. If none match, the current animation stays.
			if (Mathf.Abs(velocity.magnitude) <= 0.2f && !isJumping && onGround)
			{
				PlayAnimation(_idle);
				return;
			}
			
			var landed = Landed;

			if (isJumping)
			{
				PlayAnimation(_jump);
				return;
			}

			if (_isFalling)
			{
				PlayAnimation(_falling);
				return;
			}
			
			if (Mathf.Abs(velocity.magnitude) > 0.5f && Mathf.Abs(velocity.x) > 0.5f && onGround && landed)
			{
				PlayAnimation(_move);
				return;
			}

			if(!_isFalling &&onGround && Mathf.Abs(velocity.x) < 0.5f && landed)
			{
				PlayAnimation(_idle);
				return;
			}
		}

		private void PlayAnimation(string animName)
		{
			animationController.TryPlayAnimation(animName);
		}

		private void OnClick(Vector2 position)
		{
		}

		private void OnInteract()
		{
		}

		private void OnHint()
		{
			// The first trigger found is used. Calls alternate between raising a hint event with
			// its transform and raising one with null, tracked by _hintVisible.
			var trigger = FindObjectOfType<BaseTriggerItem>();
			
			if (!_hintVisible)
			{
				EventBus<OnDisplayWaypointHint>.Raise(new OnDisplayWaypointHint(false, trigger.transform));
				_hintVisible = true;
			}
			else
			{
				EventBus<OnDisplayWaypointHint>.Raise(new OnDisplayWaypointHint(true, null));
				_hintVisible = false;
			}
		}
	}
}
