/*
 * Slides a RectTransform between serialized off-screen and on-screen anchored positions, with
 * separate easing curves for showing and hiding. InitialSetup snaps it off screen without
 * animation, so an appear tween starts from a known spot.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Jamming.UI
{
	public class HUDGroup : MonoBehaviour
	{
		[SerializeField] private RectTransform rect;
		[SerializeField] private Vector3 offScreenPos;
		[SerializeField] private Vector3 onScreenPos;
		[SerializeField] private float slideDuration;
		[SerializeField] private AnimationCurve appearCurve;
		[SerializeField] private AnimationCurve hideCurve;
		[SerializeField] private Button[] buttons;

		public void InitialSetup()
		{
			MovePanelOffScreen();
		}

		private void MovePanelOffScreen()
		{
			rect.anchoredPosition = offScreenPos;
		}

		public Tween AppearOnScreen()
		{
			return rect.DOAnchorPos(onScreenPos, slideDuration).SetEase(appearCurve);
		}

		public Tween HideFromScreen()
		{
			return rect.DOAnchorPos(offScreenPos, slideDuration).SetEase(hideCurve);
		}
	}
}
