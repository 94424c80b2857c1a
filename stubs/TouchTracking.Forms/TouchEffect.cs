// Stand-in for the TouchTracking.Forms package: the TouchEffect that an element carries to
// receive touches. No platform effect exists here, so the host (or a test) sends the touches
// through OnTouchAction.
using TouchTracking;
using Xamarin.Forms;

namespace TouchTracking.Forms
{
    /// <summary>
    /// An effect that reports the touches on the element it is attached to.
    /// </summary>
    public class TouchEffect : RoutingEffect
    {
        /// <summary>
        /// Creates the effect under the id "TouchTracking.TouchEffect".
        /// </summary>
        public TouchEffect() : base("TouchTracking.TouchEffect")
        {
        }

        /// <summary>
        /// Whether a finger pressed on the element keeps reporting to it when it leaves the element.
        /// </summary>
        public bool Capture { get; set; }

        /// <summary>
        /// Raised for each touch, with the element as sender.
        /// </summary>
        public event TouchActionEventHandler TouchAction;

        /// <summary>
        /// Sends a touch on <paramref name="element"/>: raises TouchAction with the element as sender.
        /// </summary>
        public void OnTouchAction(Element element, TouchActionEventArgs args)
        {
            TouchAction?.Invoke(element, args);
        }
    }
}
