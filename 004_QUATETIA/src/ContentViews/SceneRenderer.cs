using System;
using System.Collections.Generic;
using QUATETIA.Model;
using SkiaScene;
using SkiaSharp;
using SkiaSharp.Views.Forms;

namespace QUATETIA.ContentViews
{
    /// <summary>
    /// Draws a day's map: the map bitmap, the overlay of each shown route, and each loaded stop's
    /// photo with an arrow to the stop. The scene sets the canvas transform first, so everything
    /// is drawn in map-image pixels. Any bitmap may be null and is then skipped.
    /// </summary>
    public class SceneRenderer : ISKSceneRenderer
    {
        /// <summary>
        /// Arrow line width and head length, in map pixels.
        /// </summary>
        private const float ArrowWidth = 4f;
        private const float ArrowHeadLength = 20f;

        private readonly object _lock = new object();

        /// <summary>
        /// The day's map; the route overlays are stretched over its area.
        /// </summary>
        public SKBitmap Map { get; set; }

        public SKBitmap ShortRoute { get; set; }

        public SKBitmap MediumRoute { get; set; }

        public SKBitmap LongRoute { get; set; }

        public bool ShowShortRoute { get; set; }

        public bool ShowMediumRoute { get; set; }

        public bool ShowLongRoute { get; set; }

        /// <summary>
        /// Stops drawn with their photo (SKBitmap in BitmapDrawRect) and an arrow from
        /// ArrowCloseEnd to Location.
        /// </summary>
        public List<SuperStop> LoadedSuperStops { get; set; }

        public void Render(SKCanvas canvas, float angleInRadians, SKPoint center, float scale)
        {
            lock (_lock)
            {
                var mapRect = Map == null ? (SKRect?)null : new SKRect(0, 0, Map.Width, Map.Height);

                if (Map != null)
                    canvas.DrawBitmap(Map, 0, 0);

                if (ShowShortRoute)
                    DrawOverlay(canvas, ShortRoute, mapRect);
                if (ShowMediumRoute)
                    DrawOverlay(canvas, MediumRoute, mapRect);
                if (ShowLongRoute)
                    DrawOverlay(canvas, LongRoute, mapRect);

                if (LoadedSuperStops == null)
                    return;

                using (var arrowPaint = new SKPaint
                {
                    Color = SKColors.Black,
                    StrokeWidth = ArrowWidth,
                    StrokeCap = SKStrokeCap.Round,
                    Style = SKPaintStyle.Stroke,
                    IsAntialias = true
                })
                {
                    foreach (var superStop in LoadedSuperStops)
                    {
                        DrawArrow(canvas, superStop.ArrowCloseEnd, superStop.Location.ToSKPoint(), arrowPaint);

                        if (superStop.SKBitmap != null)
                            canvas.DrawBitmap(superStop.SKBitmap, superStop.BitmapDrawRect);
                    }
                }
            }
        }

        private static void DrawOverlay(SKCanvas canvas, SKBitmap overlay, SKRect? mapRect)
        {
            if (overlay == null)
                return;

            if (mapRect.HasValue)
                canvas.DrawBitmap(overlay, mapRect.Value);
            else
                canvas.DrawBitmap(overlay, 0, 0);
        }

        /// <summary>
        /// A line from start to end with two head strokes at end, each 30 degrees off the line.
        /// </summary>
        private static void DrawArrow(SKCanvas canvas, SKPoint start, SKPoint end, SKPaint paint)
        {
            canvas.DrawLine(start, end, paint);

            var length = SKPoint.Distance(start, end);
            if (length <= 0)
                return;

            var angle = Math.Atan2(end.Y - start.Y, end.X - start.X);
            foreach (var side in new[] { -1, 1 })
            {
                var headAngle = angle + Math.PI + side * Math.PI / 6;
                var headEnd = new SKPoint(
                    end.X + (float)(ArrowHeadLength * Math.Cos(headAngle)),
                    end.Y + (float)(ArrowHeadLength * Math.Sin(headAngle)));
                canvas.DrawLine(end, headEnd, paint);
            }
        }

        /// <summary>
        /// Disposes every bitmap (map, overlays and the stops' photos) and clears them, so later
        /// renders draw nothing.
        /// </summary>
        public void CleanUp()
        {
            lock (_lock)
            {
                Map?.Dispose();
                ShortRoute?.Dispose();
                MediumRoute?.Dispose();
                LongRoute?.Dispose();
                Map = ShortRoute = MediumRoute = LongRoute = null;

                if (LoadedSuperStops != null)
                {
                    foreach (var superStop in LoadedSuperStops)
                    {
                        superStop.SKBitmap?.Dispose();
                        superStop.SKBitmap = null;
                    }

                    LoadedSuperStops.Clear();
                }
            }
        }
    }
}
