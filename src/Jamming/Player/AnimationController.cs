/*
 * Plays named Animator states and remembers the last one requested. Requests for the state already
 * current are skipped. Crossfades are ignored while the current state is "jump" or "fall".
 */
using UnityEngine;

namespace Jamming.Player
{
	public class AnimationController : MonoBehaviour
	{
		[SerializeField] private Animator animator;

		private string _currentState;

		public string GetCurrentAnimState => _currentState;

		private void PlayAnimation(string animName)
		{
			animator.Play(animName);
			_currentState = animName;
		}

		public void FadeToAnim(string animName)
		{
			if (_currentState == "jump" || _currentState == "fall")
			{
				return;
			}

			animator.CrossFade(animName, 0.2f);
			_currentState = animName;
		}

		public void TryPlayAnimation(string animName)
		{
			if (_currentState != animName)
			{
				PlayAnimation(animName);
			}
		}
	}
}
