// Stand-in for the TouchTracking package: the touch event types that a TouchEffect raises.
// Written from the app's callers (DayXMapCV); the platform parts are not needed here.
using System;
using Xamarin.Forms;

namespace TouchTracking
{
    /// <summary>
    /// What happened to a touch.
    /// </summary>
    public enum TouchActionType
    {
        Pressed,
        Moved,
        Released,
        Exited,
        Cancelled
    }

    /// <summary>
    /// One touch event: which finger, what happened, and where in the element (device-independent units).
    /// </summary>
    public class TouchActionEventArgs : EventArgs
    {
        /// <summary>
        /// Creates the event for finger <paramref name="id"/>.
        /// </summary>
        public TouchActionEventArgs(long id, TouchActionType type, Point location, bool isInContact)
        {
            Id = id;
            Type = type;
            Location = location;
        }

        /// <summary>
        /// The finger's id, the same from press to release.
        /// </summary>
        public long Id { get; }

        /// <summary>
        /// What happened.
        /// </summary>
        public TouchActionType Type { get; }

        /// <summary>
        /// Where, relative to the element, in device-independent units.
        /// </summary>
        public Point Location { get; }
    }

    /// <summary>
    /// Handles a touch event.
    /// </summary>
    public delegate void TouchActionEventHandler(object sender, TouchActionEventArgs args);
}
