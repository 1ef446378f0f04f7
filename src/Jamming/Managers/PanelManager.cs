/*
 * Opens and closes UI panels by name, loading each prefab from Resources and instantiating a fresh
 * copy under the HUD or the panels transform. HUD panels open at once; a non-HUD request while
 * other non-HUD panels are open closes them instead and stays queued. Each WindowClosedEvent
 * removes and disables the panel, then retries the first queued request once no non-HUD panel
 * remains. A WindowOpenedEvent drops the earliest queued entry of that name, so requests leave the
 * queue only when opened.
 */
using System.Collections.Generic;
using System.Linq;
using Jamming.EventBus;
using Jamming.UI;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Jamming.Managers
{
    public class PanelManager : MonoBehaviour, IEventReceiver<OpenWindowEvent>, IEventReceiver<WindowOpenedEvent>, IEventReceiver<CloseWindowEvent>, IEventReceiver<WindowClosedEvent>
    {
        [SerializeField]
        private Transform hudTransform;
        
        [SerializeField]
        private Transform panelsTransform;
    
        /// <summary>
        /// Keyed by panel name, so at most one instance of each name is tracked; Add throws if that
        /// name is already open.
        /// </summary>
        private Dictionary<string, BasePanelController> _openedPanels = new();
    
        /// <summary>
        /// Requests in arrival order; an entry is kept through closing and reopening until
        /// WindowOpenedEvent removes it.
        /// </summary>
        private List<(string, OpenWindowEvent)> panelsToOpen = new List<(string, OpenWindowEvent)>();
    
    
        private void Awake()
        {
            EventBus.EventBus.Register(this);
        }

        private void OnDestroy()
        {
            EventBus.EventBus.UnRegister(this);
        }

     
        private void HandleNewPanel(OpenWindowEvent e)
        {
            var openedPanels = _openedPanels.Where(x=> x.Value.isHud == false).ToList();

            // Example: HUDPanel requested while MenuPanel is open opens beside it; TextPanel
            // requested then closes MenuPanel and waits in the queue.
            if (openedPanels.Count < 1 || GetPanelByName(e.windowName).isHud)
            {
                OpenPanel(e.windowName, e.panelParams);
                return;
            }

            foreach (var panel in openedPanels)
            {
                if (panel.Value.isHud == false)
                {
                    panel.Value.ClosePanel();
                }
            }
        }

        private void OpenPanel(string prefabName, BasePanelParams @params)
        {
            var panelToOpen = GetPanelByName(prefabName);
            var parentAtTransform = panelToOpen.isHud ? hudTransform : panelsTransform;
            
            var panel = Instantiate(panelToOpen,Vector3.zero, Quaternion.identity, parentAtTransform);
            // Being the last sibling draws this panel over earlier ones under the same parent.
            panel.transform.SetAsLastSibling();
            panel.HandleParams(@params);
            panel.name = prefabName;
            _openedPanels.Add(prefabName, panel);
        }

        private void ClosePanel(string panelName, bool destroyWhenClosed = true)
        {
            if (_openedPanels.TryGetValue(panelName, out var panel))
            {
                panel.ClosePanel();
            }
        }

        private BasePanelController GetPanelByName(string panelName)
        {
             return LoadFromAssets(panelName);
        }

        private BasePanelController LoadFromAssets(string panelName)
        {
            return Resources.Load<BasePanelController>(panelName);
        }

        public void OnEvent(OpenWindowEvent e)
        {
            // Every request is queued first, including ones opened straight away.
            panelsToOpen.Add((e.windowName, e));
            HandleNewPanel(e);
        }

        public void OnEvent(WindowOpenedEvent e)
        {
            var windowToOpen = panelsToOpen.First(x=> x.Item1 == e.windowName);
            panelsToOpen.Remove(windowToOpen);
        }

        public void OnEvent(CloseWindowEvent e)
        {
            ClosePanel(e.windowName);
        }

        public void OnEvent(WindowClosedEvent e)
        {
            var panelToClose = _openedPanels[e.windowName];
            _openedPanels.Remove(e.windowName);
            panelToClose.gameObject.SetActive(false);
            
            // Each open instantiates a new panel, so a closed HUD panel is destroyed like any other.
            if (e.deleteAfterClose)
            {
                Destroy(panelToClose.gameObject);
            }
            
            Debug.Log("closed " + e.windowName);
            // Closing is what lets a waiting request through.
            TryOpenNextEnquedPanel();
        }

        private void TryOpenNextEnquedPanel()
        {
            if (panelsToOpen.Count > 0)
            {
                var canvasPanels = _openedPanels.Where(x=> x.Value.isHud == false).ToList();

                if (canvasPanels.Count < 1)
                {
                    var first = panelsToOpen.First();
                    HandleNewPanel(first.Item2);
                }
            }
        }
    }
}
