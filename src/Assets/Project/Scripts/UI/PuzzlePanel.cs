/*
 * Runs a click-in-order puzzle. Nodes are spawned at random points along a curve, and the player
 * must always click the node at the front of the list. A correct click removes that node, fades it
 * out and destroys it, and an empty list reports success. A wrong click shakes the neighbours of
 * the clicked node and reports failure. Restart shakes and destroys every node at once, then
 * spawns a fresh set after a delay.
 */
using Assets.Project.Scripts.Puzzle;
using DG.Tweening;
using Jamming.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Project.Scripts.UI
{
	public class PuzzlePanel : BasePanelController<PuzzlePanelParams>
	{
		public const string PrefabName = "PuzzlePanel";

		[SerializeField]
		private TextMeshProUGUI headerText;
		[SerializeField]
		private Button restartBtn;
		[SerializeField]
		private Button closeBackgroundBtn;
		[SerializeField]
		private RootNode rootNodePrefab;

		/// <summary>
		/// Time each node takes to fade in when the set appears.
		/// </summary>
		private float _fadeTime = 0.5f;
		private float _shakeDuration = 2f;

		/// <summary>
		/// The order of this list is the required click order; only its first node can be removed.
		/// </summary>
		LinkedList<RootNode> _rootNodes;

		/// <summary>
		/// Assumes Init has already created the list.
		/// </summary>
		private bool isFinished => _rootNodes.Count == 0;

		protected override Sequence OpenSeq()
		{
			// Alpha is reset first so the fade always starts from invisible.
			canvasGroup.alpha = 0;
			var seq = DOTween.Sequence();
			seq.Append(canvasGroup.DOFade(1, appearDuration).SetEase(appearCurve));
			return seq;
		}

		protected override Sequence CloseSeq()
		{
			var seq = DOTween.Sequence();
			seq.Append(canvasGroup.DOFade(0, hideDuration).SetEase(hideCurve));
			return seq;
		}

		protected override void SetupPanel()
		{
			if (closeBackgroundBtn != null)
			{
				// Old listeners are removed so repeated setup doesn't stack handlers.
				closeBackgroundBtn.onClick.RemoveAllListeners();
				closeBackgroundBtn.onClick.AddListener(() => ClosePanel());
			}
			headerText.text = CustomParams.headerText;
			restartBtn.onClick.RemoveAllListeners();
			restartBtn.onClick.AddListener(() =>
			{
				DestroyRoot();
				StartCoroutine(WaitForRestart());
			});

			// Each node's click callback is bound to ProcessNodes, so clicks drive the puzzle from
			// here on.
			CreateRoot(CustomParams.rootNodeCount, rectTransform, rootNodePrefab);
		}

		private void CreateRoot(int count, Transform parent, RootNode prefab)
		{
			// With a count below one, no list is built and no nodes are spawned.
			if (count < 1)
			{
				Debug.Log("Root cant be empty");
				return;
			}

			RootNode[] roots = new RootNode[count];
			for (int i = 0; i < roots.Length; i++)
			{
				var node = Instantiate(prefab, GetPosition(), Quaternion.identity, parent);
				node.AddedCallback(ProcessNodes);
				roots[i] = node;
			}
			Init(roots);
		}

		public void Init(IEnumerable<RootNode> rootNodes)
		{
			// The enumeration order of the given nodes becomes the click order.
			_rootNodes = new LinkedList<RootNode>(rootNodes);

			var seq = DOTween.Sequence();
			foreach (var node in _rootNodes)
			{
				var nodeImage = node.GetComponent<Image>();
				// Each fade goes at random to either the start or the end of one sequence, so
				// nodes fade in in a shuffled order that is not the click order.
				var choise = UnityEngine.Random.Range(0f, 1f);

				if (choise > 0.5f)
				{
					seq.Append(nodeImage.DOFade(1, _fadeTime));
					continue;
				}
				seq.Prepend(nodeImage.DOFade(1, _fadeTime));
			}
		}

		public void ProcessNodes(RootNode node = null)
		{
			// With no argument the front node is processed, which always passes the front-only
			// check.
			ProcessNode(node ?? _rootNodes.First());

			if (isFinished)
			{
				CustomParams.OnSuccess();
			}
		}

		public void DestroyRoot()
		{
			foreach (var node in _rootNodes)
			{
				// A node on its way out reports no more clicks.
				node.AddedCallback(null);
				// The list is cleared at once, but each object is destroyed only after its
				// 2-second shake, so it stays visible until then.
				ShakeNode(node).OnComplete(() => Destroy(node.gameObject));
			}
			_rootNodes.Clear();
		}

		private bool TryRemoveNode(RootNode node)
		{
			var current = _rootNodes.Find(node);
			// Short-circuit order: the node must be in the list and be its first node before it is
			// removed.
			return current != null && current.IsFirst() && _rootNodes.Remove(node);
		}

		private void ProcessNode(RootNode node)
		{
			if (!TryRemoveNode(node))
			{
				ProcessFail(node);
				return;
			}

			// The removed node is no longer in the list, so a further click on it would reach
			// ProcessFail, which looks it up there.
			node.AddedCallback(null);
			var nodeImage = node.GetComponent<Image>();
			var sequence = DOTween.Sequence();
			sequence.Append(nodeImage.DOFade(0, 2f));
			sequence.AppendCallback(() => Destroy(node.gameObject));
		}

		/// <summary>
		/// Only the clicked node's neighbours shake. For example, with the list A, B, C, a click on
		/// C shakes B, because C has no successor.
		/// </summary>
		private void ProcessFail(RootNode node)
		{
			var current = _rootNodes.Find(node);
			if (current.Next != null)
			{
				ShakeNode(current.Next.Value);
			}
			if (current.Previous != null)
			{
				ShakeNode(current.Previous.Value);
			}
			CustomParams.OnFail();
		}

		/// <summary>
		/// The tweener is returned so DestroyRoot can chain the destroy onto its completion.
		/// </summary>
		private Tweener ShakeNode(RootNode node)
		{
			// Shake for 2 seconds with strength 20, vibrato 10, randomness 90, and the motion
			// fading out toward the end.
			return node.transform.DOShakePosition(_shakeDuration, 20, 10, 90, fadeOut: true);
		}

		private IEnumerator WaitForRestart()
		{
			// Five seconds outlasts the 2-second shake, so the old nodes are gone before new ones
			// spawn.
			yield return new WaitForSeconds(5f);
			CreateRoot(CustomParams.rootNodeCount, rectTransform, rootNodePrefab);
		}

		/// <summary>
		/// Picks a point on a curve as a world position. The angle is in [π, 3π) and radius =
		/// 5·√angle·|cos(angle)/2|. At angle 2π the radius is 5·2.507·0.5 ≈ 6.27, giving about
		/// (314, 313). At 1.5π the cosine is 0, giving about (236, 0).
		/// </summary>
		private Vector3 GetPosition()
		{
			float angle = UnityEngine.Random.Range(Mathf.PI, Mathf.PI * 3f);
			float sqrt = (float)Math.Sqrt(angle);
			float cos = Math.Abs((float)(Math.Cos(angle) / 2d));
			float radius = 5f * sqrt * cos;
			return new Vector3(50 * angle, 50 * radius, 0);
		}
	}

	/// <summary>
	/// Puzzle settings: header text, node count, OnFail invoked on each wrong click, and OnSuccess
	/// invoked when the last node is removed.
	/// </summary>
	public class PuzzlePanelParams : BasePanelParams
	{
		public string headerText;
		public int rootNodeCount;

		public Action OnFail;
		public Action OnSuccess;

		public PuzzlePanelParams(string header, int nodeCount, Action onFail, Action onSuccess)
		{
			headerText = header;
			rootNodeCount = nodeCount;
			OnFail = onFail;
			OnSuccess = onSuccess;
		}
	}
}
