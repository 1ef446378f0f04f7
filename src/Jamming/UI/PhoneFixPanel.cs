/*
 * Hosts the phone-fix controller in a fading panel. Each opening initializes the controller with a
 * callback that closes this panel, makes the canvas group transparent and sets the background to
 * backgroundColor, then fades in. Closing fades the canvas and background out together. The params
 * type carries no extra data.
 */
using DG.Tweening;
using Jamming.EventBus;
using UnityEngine;
using UnityEngine.UI;

namespace Jamming.UI
{
	public class PhoneFixPanel : BasePanelController<PhoneFixPanelParams>
	{
		public const string PrefabName = nameof(PhoneFixPanel);

		[SerializeField] private Image panelBG;
		[SerializeField] private Color backgroundColor;

		[SerializeField] private PhoneFixController phoneFixController;

		protected override Sequence OpenSeq()
		{
			phoneFixController.Initialize(() => { ClosePanel(); });
			
			canvasGroup.alpha = 0;
			panelBG.color = backgroundColor;

			Sequence sq = DOTween.Sequence();
			sq.Append(canvasGroup.DOFade(1, appearDuration).SetEase(appearCurve));

			return sq;
		}

		protected override Sequence CloseSeq()
		{
			Sequence sq = DOTween.Sequence();
			sq.Append(canvasGroup.DOFade(0, hideDuration).SetEase(hideCurve));
			sq.Join(panelBG.DOFade(0, hideDuration)).SetEase(hideCurve);

			return sq;
		}

		protected override void SetupPanel()
		{
		}
	}

	public class PhoneFixPanelParams : BasePanelParams
	{
	}
}
