/*
 * Shows a map bitmap with optional route overlays and tappable stop photos in a zoomable, pannable
 * SkiaScene scene inside a carousel tab. Loading is lazy: the first paint while visible installs a
 * placeholder scene and runs InitSceneObjects on a background task. That task loads the bitmaps
 * and builds the renderer, scene, gesture recognizer and responder, then publishes them under
 * _disposingLock unless the tab has been closed. After that, view model route toggles, size
 * changes, zoom buttons and touch events update the scene and invalidate the canvas. OnTabClosed
 * detaches handlers, cleans up the renderer and sets _disposed, so a load that finishes later
 * discards its own work.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Threading.Tasks;
using evletro.CarouselTabs;
using QUATETIA.Model;
using QUATETIA.ViewModels;
using SkiaScene;
using SkiaScene.TouchManipulation;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using TouchTracking;
using TouchTracking.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Extensions = SkiaSharp.Views.Forms.Extensions;

namespace QUATETIA.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DayXMapCV : TabViewBase
    {
        /// <summary>
        /// Static, so it is shared by every instance; it makes the null check and assignment of
        /// _scene in OnPaint atomic, so only one paint sets createdScene and starts loading.
        /// </summary>
        private static readonly object InitLock = new object();
        /// <summary>
        /// Also static; it serialises publishing the loaded scene in InitSceneObjects against
        /// teardown in OnTabClosed.
        /// </summary>
        private static readonly object _disposingLock = new object();

        /// <summary>
        /// Required as part of the Viewmodel - view contract.
        /// </summary>
        private DayXVM _viewModel;

        /// <summary>
        /// This class aggregates the domain model (ISKSceneRenderer) and
        /// zooming and panning (ISKCanvasViewHandler) information.
        /// </summary>
        private ISKScene _scene;

        private ITouchGestureRecognizer _touchGestureRecognizer;
        private ISceneGestureResponder _sceneGestureResponder;

        private SceneRenderer _sceneRenderer;
        private SKRect _smallestBoundries;

        /// <summary>
        /// Replaced by the fit-to-canvas scale once the map loads: a 1000x800 canvas and a
        /// 2000x4000 map give min(0.5, 0.2) = 0.2, so the whole map fits.
        /// </summary>
        private float _minScale = .5f;
        private float _maxScale = 7f;
        private bool _disposed = false;

        public DayXMapCV(DayXVM viewModel)
        {
            // Kept hidden until OnBeingActiveTab; OnPaint returns early while hidden, so no
            // loading starts for a tab that was never shown.
            IsVisible = false;

            _viewModel = viewModel;
            // Removed again in OnTabClosed.
            _viewModel.PropertyChanged += OnViewModelPropertyChanged;
            SizeChanged += OnSizeChanged;

            InitializeComponent();
        }

        #region Information from & to ViewModel

        private void OnViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only the three route toggles are handled, and only once the renderer exists. Toggles
            // made before or during loading are instead picked up from the view model when the
            // renderer is published.
            if (e.PropertyName == nameof(DayXVM.ShowShortRoute) && _sceneRenderer != null)
                _sceneRenderer.ShowShortRoute = _viewModel.ShowShortRoute;
            else if (e.PropertyName == nameof(DayXVM.ShowMediumRoute) && _sceneRenderer != null)
                _sceneRenderer.ShowMediumRoute = _viewModel.ShowMediumRoute;
            else if (e.PropertyName == nameof(DayXVM.ShowLongRoute) && _sceneRenderer != null)
                _sceneRenderer.ShowLongRoute = _viewModel.ShowLongRoute;
            else
                return;

            //reqd as no touch event to invalidate
            canvasView.InvalidateSurface();
        }

        private void OnSizeChanged(object sender, EventArgs e)
        {
            SetSceneCenter();
            SetCenterBoundries();
        }

        private void OnResetClicked(object sender, EventArgs e)
        {
            RepositionView();
        }

        private void OnZoomIn(object sender, EventArgs e)
        {
            // Before loading has published a renderer with a map, _sceneRenderer or its Map is
            // null and the button does nothing.
            if (_scene == null || _sceneRenderer?.Map == null)
                return;

            // The pivot is the map centre in map coordinates, not a screen point.
            var center = new SKPoint(_sceneRenderer.Map.Width / 2, _sceneRenderer.Map.Height / 2);
            // Each click scales by 1.2; zoom out uses 0.8, so one click each way leaves 0.96 of
            // the starting scale rather than returning to it.
            _scene.ZoomByScaleFactor(center, 1.2f);
            canvasView.InvalidateSurface();
        }

        private void OnZoomOut(object sender, EventArgs e)
        {
            if (_scene == null || _sceneRenderer?.Map == null)
                return;

            var center = new SKPoint(_sceneRenderer.Map.Width / 2, _sceneRenderer.Map.Height / 2);
            _scene.ZoomByScaleFactor(center, .8f);
            canvasView.InvalidateSurface();
        }

        /// <summary>
        /// Resets to the whole map centred at the fit scale, then recomputes the boundary because
        /// it depends on scale.
        /// </summary>
        private void RepositionView()
        {
            if (_scene == null || _sceneRenderer?.Map == null)
                return;

            var center = new SKPoint(_sceneRenderer.Map.Width / 2, _sceneRenderer.Map.Height / 2);
            _scene.MoveToPoint(center);
            _scene.Zoom(center, _minScale);
            
            SetCenterBoundries();

            canvasView.InvalidateSurface();
        }

        /// <summary>
        /// Set center boundries on scene. Must be after the scene has been instantiated.
        /// </summary>
        private void SetCenterBoundries()
        {
            if (_scene == null || _sceneRenderer?.Map == null)
                return;

            // The allowed centre range shrinks as scale rises, because half the canvas covers
            // fewer map units.
            var currentScale = _scene.GetScale();

            // With a 1000x800 canvas, scale 0.5 and a 4000x3000 map this gives left 1000, top 800,
            // right 3000 and bottom 2200, so the canvas edges stay on the map.
            var left = (canvasView.CanvasSize.Width / 2F / currentScale);
            var top = (canvasView.CanvasSize.Height / 2F / currentScale);
            var right = _sceneRenderer.Map.Width - (canvasView.CanvasSize.Width / 2F / currentScale);
            var bottom = _sceneRenderer.Map.Height - (canvasView.CanvasSize.Height / 2F / currentScale);

            // When zoomed out far enough, left can exceed right: at scale 0.2 on that map, left is
            // 2500 and right is 1500. Min/Max against the 2-pixel box around the map centre then
            // give 1999..2001, pinning that axis to the centre.
            var boundries = new SKRect(
                Math.Min(left, _smallestBoundries.Left),
                Math.Min(top, _smallestBoundries.Top),
                Math.Max(right, _smallestBoundries.Right),
                Math.Max(bottom, _smallestBoundries.Bottom));

            _scene.CenterBoundary = boundries;
        }

        #endregion

        /// <summary>
        /// The paint that creates the placeholder draws nothing. Later paints render whatever
        /// _scene holds, which is the placeholder until InitSceneObjects replaces it. An exception
        /// rethrown by InitSceneObjects propagates out of this async void handler at the await.
        /// </summary>
        private async void OnPaint(object sender, SKPaintSurfaceEventArgs eventArgs)
        {
            if (!IsVisible)
                return;

            if (_scene == null)
            {
                var createdScene = false; //_ SCENE creation
                lock (InitLock)
                {
                    if (_scene == null)
                    {
                        _scene = new SKScene(new SceneRenderer());
                        createdScene = true;
                    }
                }

                if (createdScene)
                {
                    // Loading reads files, so it runs off the UI thread.
                    await Task.Run(() => { InitSceneObjects(); }); //_ I/O
                }
            }
            else
            {
                var canvas = eventArgs.Surface.Canvas;
                _scene.Render(canvas); //_ rendering
            }
        }

        private void InitSceneObjects()
        {
            try
            {
                // Captured once so a tab closed before loading starts ends the load early.
                var viewModel = _viewModel;
                if (viewModel == null)
                    return;
                
                // Toggles are copied now and copied again at publish time, because changes made
                // while loading are ignored by OnViewModelPropertyChanged until _sceneRenderer is
                // set.
                var sceneRenderer = new SceneRenderer
                {
                    //Initial values on checkboxes
                    ShowShortRoute = _viewModel.ShowShortRoute,
                    ShowMediumRoute = _viewModel.ShowMediumRoute,
                    ShowLongRoute = _viewModel.ShowLongRoute
                };

                SKScene scene = new SKScene(sceneRenderer);

                var touchGestureRecognizer = new TouchGestureRecognizer();
                touchGestureRecognizer.OnSingleTap += OnTouchGestureRecognizerOnSingleTap;

                ISceneGestureResponder sceneGestureRenderingResponder =
                    new SceneGestureRenderingResponder(() => { canvasView.InvalidateSurface(); }, scene,
                        touchGestureRecognizer)
                    {
                        TouchManipulationMode = TouchManipulationMode.None,
                        MaxFramesPerSecond = 100
                    };

                // If the photo is missing, Map stays null, _minScale keeps its default, and zoom,
                // reset and boundary code all return early.
                var originalMapBitmap = LoadSKBitmap(viewModel.Photo);
                if (originalMapBitmap != null)
                {
                    sceneRenderer.Map = originalMapBitmap;
                    _minScale = Math.Min(canvasView.CanvasSize.Width / sceneRenderer.Map.Width,
                        canvasView.CanvasSize.Height / sceneRenderer.Map.Height);
                    // A 2-unit box around the map centre that SetCenterBoundries always includes,
                    // so the centre boundary is never inverted.
                    _smallestBoundries = new SKRect(
                        sceneRenderer.Map.Width / 2 - 1,
                        sceneRenderer.Map.Height / 2 - 1,
                        sceneRenderer.Map.Width / 2 + 1,
                        sceneRenderer.Map.Height / 2 + 1);
                }

                scene.MinScale = _minScale;
                scene.MaxScale = _maxScale;
                // Uses the canvas size as known on this background thread; OnSizeChanged
                // recomputes it later.
                scene.ScreenCenter =
                    new SKPoint(canvasView.CanvasSize.Width / 2F, canvasView.CanvasSize.Height / 2F);

                sceneRenderer.ShortRoute = LoadSKBitmap(viewModel.ShortRouteMap);
                sceneRenderer.MediumRoute = LoadSKBitmap(viewModel.MediumRouteMap);
                sceneRenderer.LongRoute = LoadSKBitmap(viewModel.LongRouteMap);

                sceneRenderer.LoadedSuperStops = new List<SuperStop>();
                foreach (var superStop in viewModel.SuperStops)
                {
                    superStop.SKBitmap = LoadSKBitmap(
                        superStop.GetInfoValueOrDefault<string>("Photo", viewModel.Language));

                    // Stored in map coordinates; single-tap hit testing compares it with the
                    // tapped canvas point.
                    superStop.BitmapDrawRect =
                        superStop
                            .GetInfoValueOrDefault<Rectangle>("PhotoLocationOnMap",
                                viewModel.Language)
                            .ToSKRect();

                    // Stores the point ClosestPoint returns for the photo rectangle and the stop's
                    // location.
                    superStop.ArrowCloseEnd =
                        SkiaScene.Extensions.ClosestPoint(superStop.BitmapDrawRect, superStop.Location.ToSKPoint());

                    sceneRenderer.LoadedSuperStops.Add(superStop);
                }


                // The check is repeated inside the lock because OnTabClosed may set _disposed
                // between the outer check and taking the lock.
                if (!_disposed)
                    lock (_disposingLock)
                        if (!_disposed)
                        {
                            _sceneRenderer = sceneRenderer;
                            // Reapplied inside the lock so any toggle changed during loading is
                            // picked up; once _sceneRenderer is set, the property handler takes
                            // over.
                            sceneRenderer.ShowShortRoute = viewModel.ShowShortRoute;
                            sceneRenderer.ShowMediumRoute = viewModel.ShowMediumRoute;
                            sceneRenderer.ShowLongRoute = viewModel.ShowLongRoute;
                            _scene = scene;
                            _touchGestureRecognizer = touchGestureRecognizer;
                            _sceneGestureResponder = sceneGestureRenderingResponder;

                            // RepositionView touches canvasView, so it is queued to the main
                            // thread and runs after this method has returned.
                            Device.BeginInvokeOnMainThread(() => { RepositionView(); });

                            _sceneGestureResponder.StartResponding();
                            return;
                        }

                // Reached only when the tab was closed during loading; the unpublished renderer's
                // resources are released here.
                sceneRenderer?.CleanUp();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                throw;
            }
        }

        private void OnTouchGestureRecognizerOnSingleTap(object sender, TapEventArgs args)
        {
            // Converts the tapped view point into the scene coordinates used by BitmapDrawRect.
            var canvasPoint = _scene.GetCanvasPointFromViewPoint(args.ViewPoint);

            foreach (var superStop in _sceneRenderer?.LoadedSuperStops)
            {
                // Where photos overlap, the first stop in list order wins because of the break.
                if (superStop.BitmapDrawRect.Contains(canvasPoint))
                {
                    // Navigation must run on the main thread; this handler may not.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await Navigation.PushAsync(new SuperStopPage(superStop));
                    });
                    break;
                }
            }
        }

        /// <summary>
        /// Resolves a versioned file id to a local path and loads it. A missing file or any
        /// exception is logged and gives null, so one bad image never stops loading.
        /// </summary>
        private SKBitmap LoadSKBitmap(string versionedFileId)
        {
            try
            {
                var filePath = VersionedFilesVM.Current.LocalPath(versionedFileId);

                if (File.Exists(filePath))
                    return SKBitmapLoader.LoadLocalFileBitmap(filePath);
                else
                {
                    Console.WriteLine($"File not found {filePath}");
                    return null;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                return null;
            }
        }

        /// <summary>
        /// CanvasSize must be known.
        /// </summary>
        private void SetSceneCenter()
        {
            if (_scene == null)
                return;

            var sceneCenter =
                new SKPoint(canvasView.CanvasSize.Width / 2F,
                    canvasView.CanvasSize.Height / 2F);
            // Recomputed on resize because CanvasSize changes with the view size.
            _scene.ScreenCenter = sceneCenter;
        }

        /// <summary>
        /// The method OnTouchEffectAction is called by the TouchEffect class.
        /// </summary>
        private void OnTouchEffectAction(object sender, TouchActionEventArgs args)
        {
            var touchPoint = args.Location;
            // Scales the touch from view units to canvas pixels: a 2000-pixel canvas in a
            // 1000-unit-wide view maps x = 300 to 600.
            var viewPoint = new SKPoint((float)(canvasView.CanvasSize.Width * touchPoint.X / canvasView.Width),
                (float)(canvasView.CanvasSize.Height * touchPoint.Y / canvasView.Height));
            var touchActionType = args.Type;
            // Touches arriving before loading finishes are dropped.
            _touchGestureRecognizer?.ProcessTouchEvent(args.Id, touchActionType, viewPoint);

            // Runs on every touch because a pinch can change the scale that the boundary depends
            // on.
            SetCenterBoundries();
        }

        public override void OnBeingActiveTab()
        {
            IsVisible = true;
            // On first activation this paint starts the lazy load.
            canvasView.InvalidateSurface();
        }

        public override void OnBeingInactiveTab()
        {
            IsVisible = false;
        }

        public override void OnAppearing()
        {
        }

        public override void OnDisappearing()
        {
        }

        public override void OnTabClosed()
        {
            // The lock keeps teardown from interleaving with InitSceneObjects publishing; once
            // _disposed is set, a finishing load discards its renderer.
            if (!_disposed)
                lock (_disposingLock)
                {
                    // Handlers are detached and the responder stopped so the view model and the
                    // gestures no longer hold this view and resize events stop reaching a
                    // torn-down scene.
                    SizeChanged -= OnSizeChanged;
                    _viewModel.PropertyChanged -= OnViewModelPropertyChanged;
                    _sceneGestureResponder?.StopResponding();
                    if (_touchGestureRecognizer != null)
                        _touchGestureRecognizer.OnSingleTap -= OnTouchGestureRecognizerOnSingleTap;

                    _sceneRenderer?.CleanUp();
                    _sceneRenderer = null;
                    _scene = null;
                    _viewModel = null;

                    _disposed = true;
                }
            
            // Runs on every call, even after disposal, clearing every effect attached to _grid.
            _grid.Effects.Clear();
        }
    }
}
