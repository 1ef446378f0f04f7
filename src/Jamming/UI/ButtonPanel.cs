/*
 * Shows a two-button dialog. SetupPanel fills the description and button labels from
 * ButtonPanelParams and wires each button to run its callback and then ClosePanel. The open and
 * close sequences slide three HUD groups in and out at the same time.
 */
using System;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Jamming.UI
{
	public class ButtonPanel : BasePanelController<ButtonPanelParams>
	{
		public const string PrefabName = nameof(ButtonPanel);

		[SerializeField] private TextMeshProUGUI descTxt;

		[SerializeField] private Button leftBtn;
		[SerializeField] private Button rightBtn;

		[SerializeField] private TextMeshProUGUI leftBtnTxt;
		[SerializeField] private TextMeshProUGUI rightBtnTxt;

		[SerializeField] private HUDGroup leftGroup;
		[SerializeField] private HUDGroup rightGroup;
		[SerializeField] private HUDGroup topGroup;


		/// <summary>
		/// Each group is snapped off screen before its tween is built, so every opening slides in
		/// from offScreenPos. All three tweens are joined and play together.
		/// </summary>
		protected override Sequence OpenSeq()
		{
			leftGroup.InitialSetup();
			rightGroup.InitialSetup();
			topGroup.InitialSetup();

			Sequence sq = DOTween.Sequence();
			sq.Join(leftGroup.AppearOnScreen());
			sq.Join(rightGroup.AppearOnScreen());
			sq.Join(topGroup.AppearOnScreen());

			return sq;
		}

		protected override Sequence CloseSeq()
		{
			Sequence sq = DOTween.Sequence();
			sq.Join(leftGroup.HideFromScreen());
			sq.Join(rightGroup.HideFromScreen());
			sq.Join(topGroup.HideFromScreen());

			return sq;
		}

		protected override void SetupPanel()
		{
			if (descTxt != null)
			{
				descTxt.text = CustomParams.desc;
			}

			// Each element is optional and is skipped when its reference is not assigned.
			if (leftBtn != null)
			{
				leftBtnTxt.text = CustomParams.leftBtn.btnText;

				// Clearing old listeners first keeps a reused panel from also firing callbacks set
				// up for an earlier opening.
				leftBtn.onClick.RemoveAllListeners();
				leftBtn.onClick.AddListener(() =>
				{
					CustomParams.leftBtn.onClick?.Invoke();
					ClosePanel();
				});
			}

			if (rightBtn != null)
			{
				rightBtnTxt.text = CustomParams.rightBtn.btnText;

				rightBtn.onClick.RemoveAllListeners();
				rightBtn.onClick.AddListener(() =>
				{
					CustomParams.rightBtn.onClick?.Invoke();
					ClosePanel();
				});
			}
		}
	}

	public class ButtonPanelParams : BasePanelParams
	{
		public string desc;
		public BtnParams leftBtn;
		public BtnParams rightBtn;

		public ButtonPanelParams(string Desc, BtnParams leftBtn, BtnParams rightBtn)
		{
			desc = Desc;
			this.leftBtn = leftBtn;
			this.rightBtn = rightBtn;
		}
	}

	public class BtnParams
	{
		public string btnText;
		public Action onClick;

		public BtnParams(string text, Action action)
		{
			btnText = text;
			onClick = action;
		}
	}
}
