/*
 * Base lifecycle for animated UI panels. Awake stretches the panel over its parent, and Start runs
 * the subclass's SetupPanel and then opens the panel. Opening activates the object, runs the
 * before-open hook, plays the open sequence, and runs the after-open hook when it completes.
 * Closing disables every active child button, plays the close sequence, and then restores input
 * and raises WindowClosedEvent with the delete flag. Input blocking is sent as ListenToInputEvent
 * through the event bus.
 */
using Jamming.EventBus;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Jamming.UI
{
    public abstract class BasePanelController : MonoBehaviour
    {
        [SerializeField]
        protected bool _isHud;

        [SerializeField]
        protected AnimationCurve appearCurve;

        [SerializeField]
        protected AnimationCurve hideCurve;

        [SerializeField]
        protected float appearDuration;

        [SerializeField]
        protected float hideDuration;

        [SerializeField]
        protected RectTransform rectTransform;

        [SerializeField]
        protected CanvasGroup canvasGroup;

        [SerializeField]
        protected Button closeButton;

        [SerializeField]
        protected bool blockInputWhileOpened;

        /// <summary>
        /// Only passed along in WindowClosedEvent; the panel doesn't destroy itself.
        /// </summary>
        [SerializeField]
        protected bool deletePanelAfterClose = true;

        protected BasePanelParams _panelParams;

        protected abstract void SetupPanel();

        void Awake()
        {
            ResetTransform();
        }

        /// <summary>
        /// Setup runs before the opening, so anything it changes is in place when the open
        /// animation starts.
        /// </summary>
        void Start()
        {
            SetupPanel();
            OpenPanel();
        }

        void ResetTransform()
        {
            transform.localPosition = Vector3.zero;
            // The chained assignment zeroes anchorMin, anchoredPosition and sizeDelta; with
            // anchorMax set to one, the panel fills its parent rect exactly.
            rectTransform.anchorMin = rectTransform.anchoredPosition = rectTransform.sizeDelta = Vector2.zero;
            rectTransform.anchorMax = Vector2.one;
            transform.localScale = Vector3.one;
        }

        void OpenPanel()
        {
            gameObject.SetActive(true);
            BeforeOpenHook();
            AnimatePanel(true);
        }

        public void ClosePanel()
        {
            BeforeCloseHook();
            AnimatePanel(false);
        }

        void AnimatePanel(bool isOpened)
        {
            (isOpened ? OpenSeq() : CloseSeq()).OnComplete(() =>
            {
                if (isOpened)
                    AfterOpenHook();
                else
                    AfterCloseHook();
            });
        }

        protected virtual Sequence OpenSeq()
        {
            return DOTween.Sequence();
        }

        protected virtual Sequence CloseSeq()
        {
            return DOTween.Sequence();
        }

        protected virtual void BeforeOpenHook()
        {
            if (blockInputWhileOpened)
            {
                EventBus<ListenToInputEvent>.Raise(new ListenToInputEvent(false));
            }
        }

        /// <summary>
        /// The close button is wired only after the open animation completes, so a click during
        /// opening can't close the panel. Old listeners are cleared first.
        /// </summary>
        protected virtual void AfterOpenHook()
        {
            if (closeButton != null)
            {
                closeButton.onClick.RemoveAllListeners();
                closeButton.onClick.AddListener(ClosePanel);
            }

            EventBus<WindowOpenedEvent>.Raise(new WindowOpenedEvent(name));

        }

        protected virtual void BeforeCloseHook()
        {
            DisablePannelDoubleClick();
        }

        protected virtual void AfterCloseHook()
        {
            if (blockInputWhileOpened)
            {
                EventBus<ListenToInputEvent>.Raise(new ListenToInputEvent(true));
            }
            
            EventBus<WindowClosedEvent>.Raise(new WindowClosedEvent(name, deletePanelAfterClose));
        }

        /// <summary>
        /// Stores parameters for subclasses; they must be set before Start if SetupPanel reads
        /// them.
        /// </summary>
        public void HandleParams(BasePanelParams @params)
        {
            _panelParams = @params;
        }

        public bool isHud => _isHud;
        
        /// <summary>
        /// Blocks repeated clicks while closing. GetComponentsInChildren skips inactive children by
        /// default, so buttons on inactive objects keep their state.
        /// </summary>
        protected virtual void DisablePannelDoubleClick()
        {
            var buttons = gameObject.GetComponentsInChildren<Button>();

            foreach (var button in buttons)
            {
                button.interactable = false;
            }
        }     
    }
    
    /// <summary>
    /// Parameters shared by all panels: a parent, open and close callbacks, a miss-click effect,
    /// and an optional dictionary of custom values.
    /// </summary>
    public class BasePanelParams
    {
        public Transform Parent;

        public System.Action OnOpen;
        public System.Action OnClose;

        public MissClickEffect missClickEffect;
        
        protected internal Dictionary<string, object> CustomParams;

        public BasePanelParams()
        {
        }

        public BasePanelParams(Dictionary<string, object> customParams)
        {
            CustomParams = customParams;
        }

        /// <summary>
        /// Copies the four public fields but not CustomParams.
        /// </summary>
        public void CopyBaseParams(BasePanelParams panelParams)
        {
            Parent = panelParams.Parent;
            OnOpen = panelParams.OnOpen;
            OnClose = panelParams.OnClose;
            missClickEffect = panelParams.missClickEffect;
        }
    }
}
