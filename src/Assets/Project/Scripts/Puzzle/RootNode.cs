/*
 * A clickable UI element that forwards each pointer click to one stored callback and passes itself
 * to it.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.Project.Scripts.Puzzle
{
	public class RootNode : MonoBehaviour, IPointerClickHandler
	{
		private Action<RootNode> _processCallback;

		/// <summary>
		/// Assignment replaces any earlier callback, and passing null makes later clicks do
		/// nothing.
		/// </summary>
		public void AddedCallback(Action<RootNode> process)
		{
			_processCallback = process;
		}

		public void OnPointerClick(PointerEventData eventData)
		{
			_processCallback?.Invoke(this);
		}
	}
}
