/*
 * Window events keyed by window name: two are requests to open or close a panel, and two report
 * that one has opened or closed. Trigger items in this document raise the requests, sending the
 * window name together with its panel parameters and a HUD flag.
 */
using Jamming.UI;

namespace Jamming.EventBus
{
    public struct OpenWindowEvent : IEvent
    {
        public string windowName;
        public BasePanelParams panelParams;
        public bool isHud;


        public OpenWindowEvent(string name, BasePanelParams panParams, bool isHud = false)
        {
            windowName = name;
            panelParams = panParams;
            this.isHud = isHud;
        }
    }

    public struct CloseWindowEvent : IEvent
    {
        public string windowName;
        public CloseWindowEvent(string name)
        {
            windowName = name;
        }
    }
    
    public struct WindowOpenedEvent : IEvent
    {
        public string windowName;
        public WindowOpenedEvent(string name)
        {
            windowName = name;
        }
    }
    
    public struct WindowClosedEvent : IEvent
    {
        public string windowName;
        /// <summary>
        /// Defaults to true, so a closed window is marked for deletion unless the caller passes
        /// false.
        /// </summary>
        public bool deleteAfterClose;
        public WindowClosedEvent(string name, bool deleteAfterClose = true)
        {
            windowName = name;
            this.deleteAfterClose = deleteAfterClose;
        }
    }
}
