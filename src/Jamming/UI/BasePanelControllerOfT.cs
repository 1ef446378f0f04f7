/*
 * Adds typed parameters to panels. CustomParams returns _panelParams when it is already a T;
 * otherwise it builds a new T from its CustomParams through JSON and copies the base fields. The
 * open and close hooks then fire OnOpen and OnClose.
 */
using DG.Tweening;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Jamming.UI
{
	public abstract class BasePanelController<T> : BasePanelController where T : BasePanelParams
	{
		protected T CustomParams
		{
			get
			{
				if (_panelParams is T customPanelParams)
					return customPanelParams;

				var customParams = JObject.FromObject(_panelParams.CustomParams).ToObject<T>();
				customParams.CopyBaseParams(_panelParams);

				return customParams;
			}
		}

		protected override void AfterOpenHook()
		{
			base.AfterOpenHook();
			CustomParams.OnOpen?.Invoke();
		}

		protected override void AfterCloseHook()
		{
			base.AfterCloseHook();
			CustomParams.OnClose?.Invoke();
		}
	}
}
