// Stand-in for the SkiaScene package: a scene that maps map (canvas) coordinates to view pixels
// by a scale and a centre, zooms about a point, moves, keeps its centre inside a boundary and
// keeps its scale within limits. No rotation: the angle is always 0.
using System;
using SkiaSharp;

namespace SkiaScene
{
    /// <summary>
    /// Draws the scene's content in map coordinates.
    /// </summary>
    public interface ISKSceneRenderer
    {
        /// <summary>
        /// Draws on <paramref name="canvas"/>, whose transform the scene has already set; center is the
        /// map point shown at the screen centre.
        /// </summary>
        void Render(SKCanvas canvas, float angleInRadians, SKPoint center, float scale);
    }

    /// <summary>
    /// A zoomable, movable view of map coordinates.
    /// </summary>
    public interface ISKScene
    {
        /// <summary>
        /// The view point (pixels) where the centre is shown.
        /// </summary>
        SKPoint ScreenCenter { get; set; }

        /// <summary>
        /// The centre is kept inside this rectangle (map coordinates); empty means no limit.
        /// </summary>
        SKRect CenterBoundary { get; set; }

        /// <summary>
        /// The smallest scale.
        /// </summary>
        float MinScale { get; set; }

        /// <summary>
        /// The largest scale.
        /// </summary>
        float MaxScale { get; set; }

        /// <summary>
        /// Sets the canvas's transform from the scene and lets the renderer draw.
        /// </summary>
        void Render(SKCanvas canvas);

        /// <summary>
        /// Multiplies the scale by <paramref name="scaleFactor"/> about a map point.
        /// </summary>
        void ZoomByScaleFactor(SKPoint scenePoint, float scaleFactor);

        /// <summary>
        /// Sets the scale about a map point, which keeps its place on screen.
        /// </summary>
        void Zoom(SKPoint scenePoint, float scale);

        /// <summary>
        /// Shows the map point at ScreenCenter.
        /// </summary>
        void MoveToPoint(SKPoint scenePoint);

        /// <summary>
        /// Moves the content on screen by a vector in view pixels.
        /// </summary>
        void MoveByVector(SKPoint viewVector);

        /// <summary>
        /// The current scale (view pixels per map unit).
        /// </summary>
        float GetScale();

        /// <summary>
        /// The map point shown at a view point (pixels).
        /// </summary>
        SKPoint GetCanvasPointFromViewPoint(SKPoint viewPoint);
    }

    /// <summary>
    /// The scene: view = (map - center) * scale + ScreenCenter.
    /// </summary>
    public class SKScene : ISKScene
    {
        private readonly ISKSceneRenderer _renderer;
        private SKPoint _center;
        private float _scale = 1;
        private SKRect _centerBoundary;

        /// <summary>
        /// Creates a scene at scale 1 drawn by <paramref name="renderer"/>.
        /// </summary>
        public SKScene(ISKSceneRenderer renderer)
        {
            _renderer = renderer;
        }

        /// <inheritdoc />
        public SKPoint ScreenCenter { get; set; }

        /// <inheritdoc />
        public SKRect CenterBoundary
        {
            get { return _centerBoundary; }
            set
            {
                _centerBoundary = value;
                _center = Limit(_center);
            }
        }

        /// <inheritdoc />
        public float MinScale { get; set; } = 0.1f;

        /// <inheritdoc />
        public float MaxScale { get; set; } = 10f;

        /// <inheritdoc />
        public void Render(SKCanvas canvas)
        {
            canvas.Save();
            canvas.SetMatrix(SKMatrix.CreateScaleTranslation(_scale, _scale,
                ScreenCenter.X - _center.X * _scale, ScreenCenter.Y - _center.Y * _scale));
            _renderer.Render(canvas, 0, _center, _scale);
            canvas.Restore();
        }

        /// <inheritdoc />
        public void ZoomByScaleFactor(SKPoint scenePoint, float scaleFactor)
        {
            Zoom(scenePoint, _scale * scaleFactor);
        }

        /// <inheritdoc />
        public void Zoom(SKPoint scenePoint, float scale)
        {
            var newScale = Math.Max(MinScale, Math.Min(MaxScale, scale));
            var ratio = _scale / newScale;
            _center = Limit(new SKPoint(scenePoint.X - (scenePoint.X - _center.X) * ratio,
                scenePoint.Y - (scenePoint.Y - _center.Y) * ratio));
            _scale = newScale;
        }

        /// <inheritdoc />
        public void MoveToPoint(SKPoint scenePoint)
        {
            _center = Limit(scenePoint);
        }

        /// <inheritdoc />
        public void MoveByVector(SKPoint viewVector)
        {
            _center = Limit(new SKPoint(_center.X - viewVector.X / _scale, _center.Y - viewVector.Y / _scale));
        }

        /// <inheritdoc />
        public float GetScale()
        {
            return _scale;
        }

        /// <inheritdoc />
        public SKPoint GetCanvasPointFromViewPoint(SKPoint viewPoint)
        {
            return new SKPoint(_center.X + (viewPoint.X - ScreenCenter.X) / _scale,
                _center.Y + (viewPoint.Y - ScreenCenter.Y) / _scale);
        }

        private SKPoint Limit(SKPoint center)
        {
            return _centerBoundary.IsEmpty ? center : Extensions.ClosestPoint(_centerBoundary, center);
        }
    }

    /// <summary>
    /// Geometry helpers.
    /// </summary>
    public static class Extensions
    {
        /// <summary>
        /// The point of <paramref name="rect"/> nearest to <paramref name="point"/> (the point itself when inside).
        /// </summary>
        public static SKPoint ClosestPoint(SKRect rect, SKPoint point)
        {
            return new SKPoint(Math.Max(rect.Left, Math.Min(rect.Right, point.X)),
                Math.Max(rect.Top, Math.Min(rect.Bottom, point.Y)));
        }
    }
}
