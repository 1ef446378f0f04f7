/*
 * Plays a screen transition as one open-then-close cycle. BeforeOpenHook hides the canvas and puts
 * the background at startPos. The open sequence fades in while filling the image from the right
 * and sliding it to midPos. AfterOpenHook then calls ClosePanel at once, whose sequence fades out,
 * empties the fill with a left origin and slides the background to endPos. Every phase lasts
 * transitionDuration, so a duration of 0.5 gives roughly 1 s in total.
 */
using Jamming.EventBus;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Jamming.UI
{
	public class TransitionPanel : BasePanelController<TransitionPanelParams>
	{
		public const string PrefabName = nameof(TransitionPanel);

		[SerializeField] private Image transitionBG;
		[SerializeField] private RectTransform bgRect;
		[SerializeField] private Vector3 startPos, midPos, endPos;

		protected override void SetupPanel()
		{
			
		}

		protected override void BeforeOpenHook()
		{
			base.BeforeOpenHook();

			canvasGroup.alpha = 0;
			bgRect.anchoredPosition = startPos;
		}

		protected override Sequence OpenSeq()
		{
			transitionBG.fillOrigin = (int)Image.OriginHorizontal.Right;

			Sequence sq = DOTween.Sequence();
			sq.Append(canvasGroup.DOFade(1, CustomParams.transitionDuration));
			sq.Join(DOVirtual.Float(0, 1, CustomParams.transitionDuration, (value =>
			{
				transitionBG.fillAmount = value;
			})));
			
			sq.Join(bgRect.DOAnchorPos(midPos, CustomParams.transitionDuration)
				.SetEase(Ease.Linear));

			return sq;
		}

		protected override Sequence CloseSeq()
		{
			transitionBG.fillOrigin = (int)Image.OriginHorizontal.Left;

			Sequence sq = DOTween.Sequence();
			sq.Append(canvasGroup.DOFade(0, CustomParams.transitionDuration));
			sq.Join(DOVirtual.Float(1, 0, CustomParams.transitionDuration, (value =>
			{
				transitionBG.fillAmount = value;
			})));

			sq.Join(bgRect.DOAnchorPos(endPos, CustomParams.transitionDuration)
				.SetEase(Ease.Linear));
			return sq;
		}

		protected override void AfterOpenHook()
		{
			base.AfterOpenHook();

			ClosePanel();
		}
	}

	public class TransitionPanelParams : BasePanelParams
	{
		public float transitionDuration;

		public TransitionPanelParams(float duration)
		{
			transitionDuration = duration;
		}
	}
}
