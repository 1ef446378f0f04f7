/*
 * Shows an optional title and description, with an optional close button whose click runs the
 * OnClick callback. Opening and closing are plain fades of the canvas group. The button handler
 * only invokes OnClick and does not call ClosePanel itself.
 */
using System;
using DG.Tweening;
using TMPro;
using UnityEngine;

namespace Jamming.UI
{
	public class TextPanel : BasePanelController<TextPanel.TextPanelParams>
	{
		public const string PrefabName = nameof(TextPanel);

		[SerializeField] private TextMeshProUGUI titleText;
		[SerializeField] private TextMeshProUGUI descriptionText;

		protected override void SetupPanel()
		{
			if (titleText != null)
			{
				titleText.text = CustomParams.titleText;
			}

			if (descriptionText != null)
			{
				descriptionText.text = CustomParams.descriptionText;
			}

			// closeButton is inherited; listeners are cleared first so a reused panel fires only
			// the current callback.
			if (closeButton != null)
			{
				closeButton.onClick.RemoveAllListeners();
				closeButton.onClick.AddListener(() =>
				{
					CustomParams.OnClick?.Invoke();
				});
			}

		}

		protected override Sequence OpenSeq()
		{
			canvasGroup.alpha = 0;
			Sequence sq = DOTween.Sequence();
			sq.Append(canvasGroup.DOFade(1, appearDuration).SetEase(appearCurve));

			return sq;
		}

		protected override Sequence CloseSeq()
		{
			Sequence sq = DOTween.Sequence();
			sq.Append(canvasGroup.DOFade(0, hideDuration).SetEase(hideCurve));

			return sq;
		}

		/// <summary>
		/// The params type is nested, so outside code refers to it as TextPanel.TextPanelParams.
		/// </summary>
		public class TextPanelParams : BasePanelParams
		{
			public string titleText;
			public string descriptionText;
			public Action OnClick;

			public TextPanelParams(string title, string desc, Action onClick)
			{
				titleText = title;
				descriptionText = desc;
				OnClick = onClick;
			}
		}
	}
}
