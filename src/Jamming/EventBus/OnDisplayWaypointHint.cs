/*
 * Event asking for a waypoint hint to be shown or hidden.
 */
using UnityEngine;

namespace Jamming.EventBus
{
    public struct OnDisplayWaypointHint : IEvent
    {
        public Transform waypoint;
        public bool hide;

        /// <summary>
        /// To hide, no waypoint is needed, so it defaults to null.
        /// </summary>
        public OnDisplayWaypointHint(bool hide, Transform waypoint = null)
        {
            this.waypoint = waypoint;
            this.hide = hide;
        }

    }
}
