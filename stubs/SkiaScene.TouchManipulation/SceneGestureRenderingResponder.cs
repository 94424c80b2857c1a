// Stand-in for the SkiaScene.TouchManipulation package: the responder that pans and zooms a
// scene from a recogniser's gestures and asks for redraws at a limited frame rate.
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using SkiaSharp;

namespace SkiaScene.TouchManipulation
{
    /// <summary>
    /// Which manipulations the gestures make.
    /// </summary>
    public enum TouchManipulationMode
    {
        /// <summary>Pan and pinch-zoom, no rotation.</summary>
        None
    }

    /// <summary>
    /// Moves a scene in answer to gestures.
    /// </summary>
    public interface ISceneGestureResponder
    {
        /// <summary>
        /// Which manipulations the gestures make.
        /// </summary>
        TouchManipulationMode TouchManipulationMode { get; set; }

        /// <summary>
        /// At most this many redraws a second; 0 or less means no limit.
        /// </summary>
        int MaxFramesPerSecond { get; set; }

        /// <summary>
        /// Starts answering the recogniser's pans and pinches.
        /// </summary>
        void StartResponding();

        /// <summary>
        /// Stops answering the recogniser's gestures.
        /// </summary>
        void StopResponding();
    }

    /// <summary>
    /// Pans and pinch-zooms a scene, then asks the view to redraw.
    /// </summary>
    public class SceneGestureRenderingResponder : ISceneGestureResponder
    {
        private readonly Action _invalidateViewAction;
        private readonly ISKScene _scene;
        private readonly ITouchGestureRecognizer _recognizer;
        private readonly Stopwatch _sinceInvalidate = new Stopwatch();
        private bool _invalidatePending;
        private bool _responding;

        /// <summary>
        /// Creates a responder that moves <paramref name="scene"/> and calls <paramref name="invalidateViewAction"/> to redraw.
        /// </summary>
        public SceneGestureRenderingResponder(Action invalidateViewAction, ISKScene scene, ITouchGestureRecognizer recognizer)
        {
            _invalidateViewAction = invalidateViewAction;
            _scene = scene;
            _recognizer = recognizer;
        }

        /// <inheritdoc />
        public TouchManipulationMode TouchManipulationMode { get; set; }

        /// <inheritdoc />
        public int MaxFramesPerSecond { get; set; } = 30;

        /// <inheritdoc />
        public void StartResponding()
        {
            if (_responding)
                return;
            _responding = true;
            _recognizer.OnPan += OnPan;
            _recognizer.OnPinch += OnPinch;
        }

        /// <inheritdoc />
        public void StopResponding()
        {
            if (!_responding)
                return;
            _responding = false;
            _recognizer.OnPan -= OnPan;
            _recognizer.OnPinch -= OnPinch;
        }

        private void OnPan(object sender, PanEventArgs args)
        {
            _scene.MoveByVector(args.NewPoint - args.PreviousPoint);
            Invalidate();
        }

        private void OnPinch(object sender, PinchEventArgs args)
        {
            // The scene follows the fingers' midpoint and is zoomed about it by the ratio of the
            // fingers' distances, so the map stays under both fingers.
            var previousMiddle = Middle(args.PreviousPoint, args.PivotPoint);
            var newMiddle = Middle(args.NewPoint, args.PivotPoint);
            _scene.MoveByVector(newMiddle - previousMiddle);
            var previousDistance = SKPoint.Distance(args.PreviousPoint, args.PivotPoint);
            if (previousDistance > 0)
                _scene.ZoomByScaleFactor(_scene.GetCanvasPointFromViewPoint(newMiddle),
                    SKPoint.Distance(args.NewPoint, args.PivotPoint) / previousDistance);
            Invalidate();
        }

        private static SKPoint Middle(SKPoint a, SKPoint b)
        {
            return new SKPoint((a.X + b.X) / 2, (a.Y + b.Y) / 2);
        }

        private async void Invalidate()
        {
            // A redraw too soon after the last one is put off until the frame time has passed
            // (resuming on the caller's synchronisation context), and later ones join it.
            if (_invalidatePending)
                return;
            var wait = MaxFramesPerSecond > 0 && _sinceInvalidate.IsRunning
                ? 1000 / MaxFramesPerSecond - _sinceInvalidate.ElapsedMilliseconds : 0;
            if (wait > 0)
            {
                _invalidatePending = true;
                await Task.Delay(TimeSpan.FromMilliseconds(wait));
                _invalidatePending = false;
            }
            _sinceInvalidate.Restart();
            _invalidateViewAction();
        }
    }
}
