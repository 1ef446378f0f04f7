/*
 * Shows a message over a fading background, either all at once or typed one character at a time,
 * and closes by skip button or automatically. AfterOpenHook starts the typing and either the
 * skip-button fade-in or the auto-close wait. HandleSkipClick closes only once _textComplete is
 * set. The skip listener is attached only when the open sequence finishes and is removed as
 * closing starts.
 */
using System;
using System.Collections;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Jamming.UI
{
	public class HUDTextPanel : BasePanelController<HUDTextParams>
	{
		public const string PrefabName = nameof(HUDTextPanel);

		[SerializeField] private HUDGroup hudGroup;
		[SerializeField] private TextMeshProUGUI hudText;
		[SerializeField] private Image backgroundImage;

		[SerializeField] private CanvasGroup skipBtnCanvas;
		[SerializeField] private Button skipBtn;

		[SerializeField] private float appearSpeed;
		[SerializeField] private float letterTypeDelay = 0.04f;

		[SerializeField] private float delayBeforeCanClose = 1.5f;

		private Coroutine textTypeRoutine;
		private bool _textComplete;

		protected override void SetupPanel()
		{
			hudGroup.InitialSetup();

			_textComplete = false;

			hudText.text = CustomParams.typeEachLetterSeparately ? string.Empty : CustomParams.hudText;
			skipBtn.gameObject.SetActive(CustomParams.canSkip);

			if (CustomParams.canSkip)
				skipBtnCanvas.alpha = 0f;
		}

		protected override Sequence OpenSeq()
		{
			backgroundImage.color = Color.clear;

			Sequence sq = DOTween.Sequence();
			sq.Join(backgroundImage.DOFade(1, appearSpeed));
			sq.Join(hudGroup.AppearOnScreen());
			sq.AppendCallback(() => { skipBtn.onClick.AddListener(HandleSkipClick); });

			return sq;
		}

		protected override Sequence CloseSeq()
		{
			Sequence sq = DOTween.Sequence();
			sq.AppendCallback(() => { skipBtn.onClick.RemoveAllListeners(); });
			sq.Join(backgroundImage.DOFade(0, appearSpeed));
			sq.Join(hudGroup.HideFromScreen());

			return sq;
		}

		/// <summary>
		/// Typing n characters takes about n × letterTypeDelay seconds, for example 50 × 0.04 = 2
		/// s. It then waits delayBeforeAutoClose before marking the text complete.
		/// </summary>
		private IEnumerator DisplayMessageByEachLetter(string text, TextMeshProUGUI textArea)
		{
			textArea.text = string.Empty;

			foreach (var letter in text)
			{
				textArea.text += letter;
				yield return new WaitForSeconds(letterTypeDelay);
			}

			yield return new WaitForSeconds(CustomParams.delayBeforeAutoClose);

			if (textArea.text.Contains(text))
			{
				_textComplete = true;
			}
		}

		private void HandleSkipClick()
		{
			if (_textComplete)
			{
				CustomParams.OnSkip?.Invoke();
				ClosePanel();
			}
		}

		protected override void AfterOpenHook()
		{
			base.AfterOpenHook();
			if (CustomParams.typeEachLetterSeparately)
				textTypeRoutine = StartCoroutine(DisplayMessageByEachLetter(CustomParams.hudText, hudText));
			else
				_textComplete = true;

			StartCoroutine(CustomParams.canSkip ? FadeOutSkipBtn() : AutoClosePanel());
		}

		protected override void BeforeCloseHook()
		{
			base.BeforeCloseHook();

			// Stops the typing so it cannot keep writing or set _textComplete after closing has
			// begun.
			if (textTypeRoutine != null)
				StopCoroutine(textTypeRoutine);
		}

		/// <summary>
		/// Polls each frame until the text is complete, waits delayBeforeAutoClose, then goes
		/// through HandleSkipClick so OnSkip runs and the panel closes. When typing is on, the
		/// delay is served in both coroutines.
		/// </summary>
		private IEnumerator AutoClosePanel()
		{
			while (!_textComplete)
			{
				yield return new WaitForEndOfFrame();
			}

			yield return new WaitForSeconds(CustomParams.delayBeforeAutoClose);

			HandleSkipClick();
		}

		private IEnumerator FadeOutSkipBtn()
		{
			// The button stays hidden for half the estimated typing time and fades in over the
			// other half: 50 characters at 0.04 s wait 1 s, then fade for 1 s.
			float totalTypeDuration = CustomParams.hudText.Length * letterTypeDelay;
			
			yield return new WaitForSeconds(totalTypeDuration/2);
			
			skipBtnCanvas.DOFade(1, totalTypeDuration/2);
		}
	}

	public class HUDTextParams : BasePanelParams
	{
		public string hudText;
		public Action OnSkip;
		public bool canSkip;
		public bool typeEachLetterSeparately;
		public float delayBeforeAutoClose;

		public HUDTextParams(string text, Action OnSkipPressed, bool canSkipPanel, bool typing,
			float delayBeforeAutoClose)
		{
			hudText = text;
			OnSkip = OnSkipPressed;
			canSkip = canSkipPanel;
			typeEachLetterSeparately = typing;
			this.delayBeforeAutoClose = delayBeforeAutoClose;
		}
	}
}
