/*
 * A panel made only of HUD groups. SetupPanel snaps each group off screen, and the open and close
 * sequences join every group's slide so all groups move at once.
 */
using DG.Tweening;
using UnityEngine;

namespace Jamming.UI
{
	public class HUDPanel : BasePanelController<HUDPanelParams>
	{
		public const string PrefabName = nameof(HUDPanel);

		[SerializeField] private HUDGroup[] hudGroups;

		protected override Sequence OpenSeq()
		{
			Sequence sq = DOTween.Sequence();

			foreach (HUDGroup group in hudGroups)
			{
				sq.Join(group.AppearOnScreen());
			}

			return sq;
		}

		protected override Sequence CloseSeq()
		{
			Sequence sq = DOTween.Sequence();

			foreach (HUDGroup group in hudGroups)
			{
				sq.Join(group.HideFromScreen());
			}

			return sq;
		}

		protected override void SetupPanel()
		{
			foreach (var group in hudGroups)
			{
				group.InitialSetup();
			}
		}
	}

	public class HUDPanelParams : BasePanelParams
	{
	}
}
