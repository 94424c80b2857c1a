// Stand-in for the SkiaSharp.Views.Forms package: SKCanvasView, which paints into a real
// SKSurface of its size in pixels on the main loop, and the Forms-to-Skia extensions.
using System;
using System.Threading;
using Xamarin.Forms;

namespace SkiaSharp.Views.Forms
{
    /// <summary>
    /// A view whose content is painted with SkiaSharp by the PaintSurface handler.
    /// </summary>
    public class SKCanvasView : View
    {
        private int _paintPending;

        /// <summary>
        /// Raised when the view paints, with a fresh surface of CanvasSize.
        /// </summary>
        public event EventHandler<SKPaintSurfaceEventArgs> PaintSurface;

        /// <summary>
        /// The size in pixels: the laid-out size times the screen's scaling factor; empty before layout.
        /// </summary>
        public SKSize CanvasSize
        {
            get
            {
                if (Width <= 0 || Height <= 0)
                    return SKSize.Empty;
                var scale = Device.Info.ScalingFactor;
                return new SKSize((float)(Width * scale), (float)(Height * scale));
            }
        }

        /// <summary>
        /// Asks for a paint on the main loop; calls made before it runs share one paint.
        /// </summary>
        public void InvalidateSurface()
        {
            if (Interlocked.Exchange(ref _paintPending, 1) == 0)
                Device.BeginInvokeOnMainThread(Paint);
        }

        /// <summary>
        /// A new size is painted again, as the native view does.
        /// </summary>
        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            InvalidateSurface();
        }

        private void Paint()
        {
            Interlocked.Exchange(ref _paintPending, 0);
            var size = CanvasSize;
            var info = new SKImageInfo((int)Math.Round(size.Width), (int)Math.Round(size.Height),
                SKImageInfo.PlatformColorType, SKAlphaType.Premul);
            if (info.Width <= 0 || info.Height <= 0)
                return;
            using (var surface = SKSurface.Create(info))
            {
                if (surface != null)
                    PaintSurface?.Invoke(this, new SKPaintSurfaceEventArgs(surface));
            }
        }
    }

    /// <summary>
    /// What a paint draws on.
    /// </summary>
    public class SKPaintSurfaceEventArgs : EventArgs
    {
        /// <summary>
        /// Creates the arguments for a paint on <paramref name="surface"/>.
        /// </summary>
        public SKPaintSurfaceEventArgs(SKSurface surface)
        {
            Surface = surface;
        }

        /// <summary>
        /// The surface to draw on; valid only during the handler.
        /// </summary>
        public SKSurface Surface { get; }
    }

    /// <summary>
    /// Conversions from Xamarin.Forms geometry to SkiaSharp's.
    /// </summary>
    public static class Extensions
    {
        /// <summary>
        /// The same rectangle as an SKRect.
        /// </summary>
        public static SKRect ToSKRect(this Rectangle rect)
        {
            return new SKRect((float)rect.Left, (float)rect.Top, (float)rect.Right, (float)rect.Bottom);
        }

        /// <summary>
        /// The same point as an SKPoint.
        /// </summary>
        public static SKPoint ToSKPoint(this Point point)
        {
            return new SKPoint((float)point.X, (float)point.Y);
        }
    }
}
