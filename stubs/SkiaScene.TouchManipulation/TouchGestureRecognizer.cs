// Stand-in for the SkiaScene.TouchManipulation package: a recogniser that turns touch events
// into single taps, one-finger pans and two-finger pinches.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using SkiaSharp;
using TouchTracking;

namespace SkiaScene.TouchManipulation
{
    /// <summary>
    /// Turns touch events into gestures.
    /// </summary>
    public interface ITouchGestureRecognizer
    {
        /// <summary>
        /// One finger pressed and released quickly, in about the same place.
        /// </summary>
        event EventHandler<TapEventArgs> OnSingleTap;

        /// <summary>
        /// The only finger down moved.
        /// </summary>
        event EventHandler<PanEventArgs> OnPan;

        /// <summary>
        /// One of two fingers down moved.
        /// </summary>
        event EventHandler<PinchEventArgs> OnPinch;

        /// <summary>
        /// Takes one touch event; <paramref name="location"/> is in view pixels.
        /// </summary>
        void ProcessTouchEvent(long id, TouchActionType type, SKPoint location);
    }

    /// <summary>
    /// Recognises a single tap (within 300 ms and 10 px), pans and pinches.
    /// </summary>
    public class TouchGestureRecognizer : ITouchGestureRecognizer
    {
        private const long TapMilliseconds = 300;
        private const float TapDistance = 10;

        private readonly Dictionary<long, SKPoint> _touches = new Dictionary<long, SKPoint>();
        private readonly Stopwatch _tapWatch = new Stopwatch();
        private SKPoint _tapStart;
        private bool _tapPossible;

        /// <inheritdoc />
        public event EventHandler<TapEventArgs> OnSingleTap;

        /// <inheritdoc />
        public event EventHandler<PanEventArgs> OnPan;

        /// <inheritdoc />
        public event EventHandler<PinchEventArgs> OnPinch;

        /// <inheritdoc />
        public void ProcessTouchEvent(long id, TouchActionType type, SKPoint location)
        {
            switch (type)
            {
                case TouchActionType.Pressed:
                    _touches[id] = location;
                    _tapPossible = _touches.Count == 1;
                    _tapStart = location;
                    _tapWatch.Restart();
                    break;
                case TouchActionType.Moved:
                    if (!_touches.TryGetValue(id, out var previous))
                        break;
                    _touches[id] = location;
                    if (SKPoint.Distance(_tapStart, location) > TapDistance)
                        _tapPossible = false;
                    if (_touches.Count == 1)
                        OnPan?.Invoke(this, new PanEventArgs(previous, location));
                    else if (_touches.Count == 2)
                        OnPinch?.Invoke(this, new PinchEventArgs(previous, location,
                            _touches.First(t => t.Key != id).Value));
                    break;
                case TouchActionType.Released:
                    if (!_touches.Remove(id))
                        break;
                    if (_tapPossible && _touches.Count == 0 && _tapWatch.ElapsedMilliseconds <= TapMilliseconds
                        && SKPoint.Distance(_tapStart, location) <= TapDistance)
                        OnSingleTap?.Invoke(this, new TapEventArgs(location));
                    _tapPossible = false;
                    break;
                case TouchActionType.Exited:
                case TouchActionType.Cancelled:
                    _touches.Remove(id);
                    _tapPossible = false;
                    break;
            }
        }
    }

    /// <summary>
    /// A single tap.
    /// </summary>
    public class TapEventArgs : EventArgs
    {
        /// <summary>
        /// Creates the tap at <paramref name="viewPoint"/>.
        /// </summary>
        public TapEventArgs(SKPoint viewPoint)
        {
            ViewPoint = viewPoint;
        }

        /// <summary>
        /// Where, in view pixels.
        /// </summary>
        public SKPoint ViewPoint { get; }
    }

    /// <summary>
    /// A one-finger move.
    /// </summary>
    public class PanEventArgs : EventArgs
    {
        /// <summary>
        /// Creates the move from <paramref name="previousPoint"/> to <paramref name="newPoint"/>.
        /// </summary>
        public PanEventArgs(SKPoint previousPoint, SKPoint newPoint)
        {
            PreviousPoint = previousPoint;
            NewPoint = newPoint;
        }

        /// <summary>
        /// Where the finger was, in view pixels.
        /// </summary>
        public SKPoint PreviousPoint { get; }

        /// <summary>
        /// Where the finger is, in view pixels.
        /// </summary>
        public SKPoint NewPoint { get; }
    }

    /// <summary>
    /// A two-finger move: one finger moved, the other (the pivot) stayed.
    /// </summary>
    public class PinchEventArgs : EventArgs
    {
        /// <summary>
        /// Creates the pinch of the moving finger from <paramref name="previousPoint"/> to
        /// <paramref name="newPoint"/> about the other finger at <paramref name="pivotPoint"/>.
        /// </summary>
        public PinchEventArgs(SKPoint previousPoint, SKPoint newPoint, SKPoint pivotPoint)
        {
            PreviousPoint = previousPoint;
            NewPoint = newPoint;
            PivotPoint = pivotPoint;
        }

        /// <summary>
        /// Where the moving finger was, in view pixels.
        /// </summary>
        public SKPoint PreviousPoint { get; }

        /// <summary>
        /// Where the moving finger is, in view pixels.
        /// </summary>
        public SKPoint NewPoint { get; }

        /// <summary>
        /// Where the other finger is, in view pixels.
        /// </summary>
        public SKPoint PivotPoint { get; }
    }
}
