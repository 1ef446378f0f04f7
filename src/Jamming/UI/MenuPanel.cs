/*
 * Main menu panel. Before opening it raises a main-menu sound event, then fades the canvas group
 * in over an opaque white background. On close it fades the canvas group and the background out
 * together. The start button runs OnStartGame and then raises a CloseWindowEvent carrying
 * PrefabName; the exit button only runs OnPressClose.
 */
using System;
using DG.Tweening;
using Jamming.EventBus;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Jamming.UI
{
	public class MenuPanel : BasePanelController<MenuPanelParams>
	{
		public const string PrefabName = nameof(MenuPanel);

		[SerializeField] private Image panelBG;
		
		[SerializeField] private TextMeshProUGUI headerText;
		
		[SerializeField] private Button startGameBtn;
		[SerializeField] private Button exitBtn;

		protected override void BeforeOpenHook()
		{
			base.BeforeOpenHook();
			
			EventBus<PlaySound>.Raise(new PlaySound(SoundType.mainMenu));
		}

		protected override Sequence OpenSeq()
		{
			canvasGroup.alpha = 0;
			panelBG.color = Color.white;
			
			Sequence sq = DOTween.Sequence();
			sq.Append(canvasGroup.DOFade(1, appearDuration).SetEase(appearCurve));
			
			return sq;
		}

		protected override Sequence CloseSeq()
		{
			Sequence sq = DOTween.Sequence();
			sq.Append(canvasGroup.DOFade(0, hideDuration).SetEase(hideCurve));
			// Join returns the sequence itself, so this SetEase applies to the whole close
			// sequence rather than only to the background fade.
			sq.Join(panelBG.DOFade(0, hideDuration)).SetEase(hideCurve);

			return sq;
		}

		protected override void SetupPanel()
		{
			headerText.text = CustomParams.headerText;
			// Old listeners are removed first so that repeated setups do not stack handlers.
			startGameBtn.onClick.RemoveAllListeners();
			startGameBtn.onClick.AddListener(() =>
			{
				CustomParams.OnStartGame?.Invoke();
				EventBus<CloseWindowEvent>.Raise(new CloseWindowEvent(PrefabName));
			});

			exitBtn.onClick.RemoveAllListeners();
			exitBtn.onClick.AddListener(() =>
			{
				CustomParams.OnPressClose?.Invoke();
			});
		}
	}

	public class MenuPanelParams : BasePanelParams
	{
		public string headerText;
		public Action OnStartGame;
		public Action OnPressSettings;
		public Action OnPressClose;

		public MenuPanelParams(string header, Action onStartGame, Action onPressedSettings, Action onPressClose)
		{
			headerText = header;
			OnStartGame = onStartGame;
			OnPressSettings = onPressedSettings;
			OnPressClose = onPressClose;
		}
	}
}
