/*
 * Shows one day's routes and waypoints on a Google map inside a carousel tab, and keeps which
 * routes are visible in step with the day's view model. Loading is deferred: the first time the
 * tab becomes active, the map is set up, a handler for the "GpsDataRead" message is registered and
 * a GPX read is started. When that message arrives, the map is fitted to the data's bounds and the
 * routes and pins are drawn on the main thread. A lock and a cleanup flag, shared by the drawing
 * methods and OnTabClosed, stop drawing once the tab has been closed.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using evletro.CarouselTabs;
using QUATETIA.Model;
using QUATETIA.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.GoogleMaps;
using Xamarin.Forms.Xaml;

namespace QUATETIA.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DayXLocationCV : TabViewBase
    {
        private DayXVM _viewModel;
        private GpxVM _gpxVM;
        private bool _isCleaningUp;

        private Polyline route_l, route_m, route_s;

        /// <summary>
        /// These bounds are used until the GPX data supplies its own bounding rect. They centre the
        /// initial camera and the first reset, at about (51.806609, 5.8565945).
        /// </summary>
        private RouteBoundingRect _bounds = new RouteBoundingRect
        {
            MinLat = 51.68071,
            MaxLat = 51.932508,
            MinLon = 5.619993,
            MaxLon = 6.093196
        };

        /// <summary>
        /// Widens the reset span on every platform except iOS. For example, the initial latitude
        /// span of 0.251798 becomes about 0.28957.
        /// </summary>
        private double MarginFactor = Device.RuntimePlatform == "iOS" ? 1 : 1.15;
        /// <summary>
        /// Guards _isCleaningUp and every change to the map's polylines, pins and route colours, so
        /// drawing cannot interleave with OnTabClosed.
        /// </summary>
        private volatile object _cleanUpLock = new object();
        private bool _initialized;

        /// <summary>
        /// These are read from application resources when the view is constructed, so the keys must
        /// exist by then. TransparentColor is how a route is hidden without removing its polyline.
        /// </summary>
        private Color ShortRouteColor = (Color)Application.Current.Resources["ShortRouteColor"];
        private Color MediumRouteColor = (Color)Application.Current.Resources["MediumRouteColor"];
        private Color LongRouteColor = (Color)Application.Current.Resources["LongRouteColor"];
        private Color InvisibleColor = (Color)Application.Current.Resources["TransparentColor"];

        public DayXLocationCV(DayXVM viewModel)
        {
            // The view stays hidden until OnBeingActiveTab runs.
            IsVisible = false;

            _viewModel = viewModel;
            BindingContext = _viewModel;
            // Subscribed before InitializeComponent. Route visibility changes are ignored until
            // DrawRoutes has assigned all three polylines.
            _viewModel.PropertyChanged += OnViewModelPropertyChanged;

            InitializeComponent();

            var lat = (_bounds.MinLat + _bounds.MaxLat) / 2;
            var lon = (_bounds.MinLon + _bounds.MaxLon) / 2;
            // Zoom 12 at the centre of the initial bounds, used before any GPX data is read.
            _gMap.InitialCameraUpdate = CameraUpdateFactory.NewPositionZoom(new Position(lat, lon), 12);
            // Only constructed here; the read itself starts on first activation.
            _gpxVM = new GpxVM(_viewModel.DayNumber);
        }

        private void OnViewModelPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only the three route toggles are handled; every other property change is ignored.
            if (e.PropertyName == nameof(DayXVM.ShowShortRoute) || e.PropertyName == nameof(DayXVM.ShowMediumRoute) || e.PropertyName == nameof(DayXVM.ShowLongRoute))
            {
                UpdateVisibleRoutes();
            }
        }

        #region Map
        private void InitializeMap()
        {
            _gMap.UiSettings.CompassEnabled = MapsSettings.Current.CompassEnabled;
            _gMap.UiSettings.RotateGesturesEnabled = MapsSettings.Current.RotateGesturesEnabled;
            _gMap.UiSettings.ScrollGesturesEnabled = MapsSettings.Current.ScrollGesturesEnabled;
            _gMap.UiSettings.TiltGesturesEnabled = MapsSettings.Current.TiltGesturesEnabled;
            _gMap.UiSettings.ZoomGesturesEnabled = MapsSettings.Current.ZoomGesturesEnabled;
            _gMap.UiSettings.ZoomControlsEnabled = MapsSettings.Current.ZoomControlsEnabled;

            _gMap.IsTrafficEnabled = MapsSettings.Current.IsTrafficEnabled;
            _gMap.MapType = (MapType)MapsSettings.Current.MapType;

            CheckMyLocationPermission(); 
        }

        private void DrawRoutes()
        {
            // Gpxes is expected to hold at least three entries, in the order short, medium, long,
            // each with a first track. Index 2 feeds the widest line and index 0 the narrowest, so
            // the short route is drawn on top.
            if (_gpxVM?.Gpxes == null) { return; }

            //long
            var l = new Polyline { StrokeColor = LongRouteColor, StrokeWidth = 9 };
            foreach (var point in _gpxVM.Gpxes[2].Tracks[0].TrackSegment.TrackPoints)
            {
                l.Positions.Add(new Position(point.Latitude, point.Longitude));
            }

            //medium
            var m = new Polyline { StrokeColor = MediumRouteColor, StrokeWidth = 6 };
            foreach (var point in _gpxVM.Gpxes[1].Tracks[0].TrackSegment.TrackPoints)
            {
                m.Positions.Add(new Position(point.Latitude, point.Longitude));
            }

            //short
            var s = new Polyline { StrokeColor = ShortRouteColor, StrokeWidth = 3 };

            foreach (var point in _gpxVM.Gpxes[0].Tracks[0].TrackSegment.TrackPoints)
            {
                s.Positions.Add(new Position(point.Latitude, point.Longitude));
            }

            // The polylines are built outside the lock, which is taken only to publish them to the
            // map. If the tab closed during the build, they are discarded.
            lock (_cleanUpLock)
            {
                if (_isCleaningUp)
                {
                    return;
                }
                else
                {
                    route_l = l;
                    route_m = m;
                    route_s = s;

                    _gMap.Polylines.Add(route_l);
                    _gMap.Polylines.Add(route_m);
                    _gMap.Polylines.Add(route_s);

                    // Applies the current toggles right away, so routes already switched off never
                    // appear in their own colour.
                    UpdateVisibleRoutes();
                }
            }

            return;
        }

        private void UpdateVisibleRoutes()
        {
            // Returns until DrawRoutes has published all three routes, e.g. when a toggle changes
            // before the GPX data arrives.
            if (route_s == null || route_m == null || route_l == null)
            {
                return;
            }

            lock (_cleanUpLock)
            {
                if (_isCleaningUp)
                {
                    return;
                }
                else
                {
                    route_s.StrokeColor = _viewModel.ShowShortRoute ? ShortRouteColor : InvisibleColor;
                    route_m.StrokeColor = _viewModel.ShowMediumRoute ? MediumRouteColor : InvisibleColor;
                    route_l.StrokeColor = _viewModel.ShowLongRoute ? LongRouteColor : InvisibleColor;
                }
            }            
        }

        private void DrawWayPoints()
        {
            if (_gpxVM?.WayPoints == null) { return; }

            // The three icons are created once and shared by every pin.
            var image_start = BitmapDescriptorFactory.FromStream(
                        QUATETIA.Resources.Current.GetResourceStream("QUATETIA.resources.maps.pin_startfinish.png")
                        );

            var image_superstopcharger = BitmapDescriptorFactory.FromStream(
                        QUATETIA.Resources.Current.GetResourceStream("QUATETIA.resources.maps.pin_e_superstop.png")
                        );

            var image_superstop = BitmapDescriptorFactory.FromStream(
                        QUATETIA.Resources.Current.GetResourceStream("QUATETIA.resources.maps.pin_superstop.png")
                        );

            lock(_cleanUpLock)
            {
                if (_isCleaningUp)
                {
                    return;
                }
                else
                {
                    // Each waypoint's Name goes into the pin's Tag, which InfoWindowClicked later
                    // parses as a super stop number. Type is compared case-sensitively, and any
                    // value other than the two named ones gets the super stop icon.
                    foreach (var wp in _gpxVM.WayPoints.WayPoints)
                    {
                        var pin = new Pin
                        {
                            Tag = wp.Name,
                            Label = wp.Description,
                            Position = new Position(wp.Latitude, wp.Longitude)
                        };

                        if (wp.Type == "STARTFINISH")
                        {
                            pin.Icon = image_start;
                        }
                        else if (wp.Type == "SuperStopCharger")
                        {
                            pin.Address = i18n.AppResources.EBikeChargingPoint;
                            pin.Icon = image_superstopcharger;
                        }
                        else
                        {
                            pin.Icon = image_superstop;
                        }

                        _gMap.Pins.Add(pin);
                    };

                    // Attached only after the pins exist, and detached again in OnTabClosed.
                    _gMap.InfoWindowClicked += InfoWindowClicked;
                }
            }            
        }

        private async void InfoWindowClicked(object sender, InfoWindowClickedEventArgs eventArgs)
        {
            // A missing pin or a non-numeric tag, such as the start/finish pin's name, opens
            // nothing.
            if (!Int32.TryParse((string) eventArgs?.Pin?.Tag, out int id))
            {
                return;
            }
            // The first super stop whose Number equals the tag is opened; if none matches, nothing
            // happens.
            var superstop = _viewModel?.SuperStops?.FirstOrDefault(item => item.Number == id);
            if (superstop != null)
            {
                await Navigation.PushAsync(new SuperStopPage(superstop));
            }
        }

        private async void Settings_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new MapSettingsPage(_gMap), false);
        }

        private void Reset_Clicked(object sender, EventArgs e)
        {
            ResetMapView();
        }

        private void ResetMapView(bool animate = true)
        {
            var center = new Position((_bounds.MaxLat + _bounds.MinLat) / 2, (_bounds.MaxLon + _bounds.MinLon) / 2);
            // The span is the full extent of the bounds times MarginFactor, centred on their
            // midpoint.
            var radiusLat = System.Math.Abs(_bounds.MaxLat - _bounds.MinLat) * MarginFactor;
            var radiusLon = System.Math.Abs(_bounds.MaxLon - _bounds.MinLon) * MarginFactor;
            _gMap.MoveToRegion(new MapSpan(center, radiusLat, radiusLon), animate);
        }

        private void FinishedReadingGpsData(GpxVM sender)
        {
            // Ignores messages from other GpxVM instances, and any message that arrives after
            // OnTabClosed has set _gpxVM to null.
            if(_gpxVM == null || !_gpxVM.Equals(sender))
            {
                return;
            }

            // Replaces the initial bounds, so from then on Reset_Clicked fits the actual data.
            _bounds = _gpxVM.BoundingRect();

            // The message can arrive off the UI thread, so all map changes are marshalled to the
            // main thread. The camera is reset first, then routes and pins are drawn.
            Device.BeginInvokeOnMainThread(() =>
            {
                ResetMapView();
                DrawRoutes();
                DrawWayPoints();
            });
        }
        #endregion

        public override void OnBeingActiveTab()
        {
            // One-time setup; later activations only make the view visible again.
            if(!_initialized)
            {
                _initialized = true;

                InitializeMap();
                // Fits the initial bounds without animation, before any data is shown.
                ResetMapView(animate: false);

                // The subscription is made before the read starts, so a completion message sent
                // during ReadGpsData is not missed. Passing _gpxVM as the source limits delivery
                // to this instance.
                MessagingCenter.Subscribe<GpxVM>(this, "GpsDataRead", FinishedReadingGpsData, _gpxVM);
                _gpxVM.ReadGpsData();
            }

            IsVisible = true;
        }

        private void CheckMyLocationPermission()
        {
            // The location request runs on a background task with a 5-second timeout. A null
            // result turns both the my-location button and the location layer off; any fix turns
            // them on. The UI update is marshalled back to the main thread.
            Task.Run(async () =>
            {
                var request = new GeolocationRequest(GeolocationAccuracy.Default, TimeSpan.FromSeconds(5));
                var location = await Geolocation.GetLocationAsync(request);
                Device.BeginInvokeOnMainThread(() =>
                {
                    if (_gMap == null) { return; }
                    _gMap.UiSettings.MyLocationButtonEnabled = location != null;
                    _gMap.MyLocationEnabled = location != null;
                });
            })
            .ConfigureAwait(continueOnCapturedContext: false);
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
            lock (_cleanUpLock)
            {
                // Setting the flag under the lock means a draw that starts after this point sees
                // it and skips the map, while one already inside the lock finishes first.
                _isCleaningUp = true;
                MessagingCenter.Unsubscribe<GpxVM>(this, "GpsDataRead");
            }

            _viewModel.PropertyChanged -= OnViewModelPropertyChanged;
            _gMap.InfoWindowClicked -= InfoWindowClicked;

            // Nulling _gpxVM also makes any late FinishedReadingGpsData call return early.
            _gpxVM?.Dispose();
            _gpxVM = null;
            BindingContext = null;
            _viewModel = null;
        }
    }
}
