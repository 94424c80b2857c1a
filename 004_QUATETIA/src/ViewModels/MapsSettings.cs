/*
 * Keeps the user's map display options, such as compass, gestures, traffic, location and map type,
 * in Preferences so they survive restarts, and exposes them as bindable properties on one shared
 * instance. Each setter writes the new value to Preferences first and then hands it to
 * SetProperty, and each getter reads Preferences back with its own default.
 */
using Xamarin.Essentials;

namespace QUATETIA.ViewModels
{
    /// <summary>
    /// Single shared instance. Each value lives in Preferences under its key, and the getters read
    /// from there; the fields below start from the stored values and only feed SetProperty.
    /// </summary>
    public class MapsSettings : ViewModelBase
    {
        private static volatile MapsSettings _current;

        private static object _syncRoot = new object();

        /// <summary>
        /// Double-checked locking on a volatile field: the first check skips the lock once the
        /// instance exists, and the second stops two threads that both passed the first check from
        /// each creating an instance.
        /// </summary>
        public static MapsSettings Current
        {
            get {
                if (_current == null)
                {

                    lock (_syncRoot)
                    {
                        if (_current == null)
                            _current = new MapsSettings();
                    }
                }

                return _current;
            }
        }

        private bool _compassEnabled;

        private bool _rotateGesturesEnabled;

        private bool _scrollGesturesEnabled;

        private bool _tiltGesturesEnabled;

        private bool _zoomGesturesEnabled;

        private bool _zoomControlsEnabled;

        private bool _isTrafficEnabled;

        private bool _myLocationEnabled;

        private bool _myLocationButtonEnabled;

        private int _mapType;

        /// <summary>
        /// Each line reads through its getter, so every field takes the stored value or, when
        /// nothing is stored yet, the getter's default.
        /// </summary>
        private MapsSettings() {
            _compassEnabled = CompassEnabled;
            _rotateGesturesEnabled = RotateGesturesEnabled;
            _scrollGesturesEnabled = ScrollGesturesEnabled;
            _tiltGesturesEnabled = TiltGesturesEnabled;
            _zoomGesturesEnabled = ZoomGesturesEnabled;
            _zoomControlsEnabled = ZoomControlsEnabled;
            _isTrafficEnabled = IsTrafficEnabled;
            _myLocationEnabled = MyLocationEnabled;
            _myLocationButtonEnabled = MyLocationButtonEnabled;
            _mapType = MapType;
        }

        public bool CompassEnabled
        {
            // The key strings are the stored identity of each value; changing one makes an earlier
            // choice unreachable, and the default comes back.
            get => Preferences.Get("MapsCompassEnabledKey", true);

            set
            {
                // Writing Preferences before SetProperty means a handler that reads CompassEnabled
                // during the change already gets the new value.
                Preferences.Set("MapsCompassEnabledKey", value);
                this.SetProperty(ref _compassEnabled, value, nameof(CompassEnabled));
            }
        }

        public bool RotateGesturesEnabled
        {
            // The key says Rotation while the property says Rotate; the key is what is stored, so
            // it must stay as written for saved values to be found.
            get => Preferences.Get("MapsRotationGesturesEnabledKey", true);

            set
            {
                Preferences.Set("MapsRotationGesturesEnabledKey", value);
                this.SetProperty(ref _rotateGesturesEnabled, value, nameof(RotateGesturesEnabled));
            }
        }

        public bool ScrollGesturesEnabled
        {
            get => Preferences.Get("MapsScrollGesturesEnabledKey", true);

            set
            {
                Preferences.Set("MapsScrollGesturesEnabledKey", value);
                this.SetProperty(ref _scrollGesturesEnabled, value, nameof(ScrollGesturesEnabled));
            }
        }

        public bool TiltGesturesEnabled
        {
            get => Preferences.Get("MapsTiltGesturesEnabledKey", true);

            set
            {
                Preferences.Set("MapsTiltGesturesEnabledKey", value);
                this.SetProperty(ref _tiltGesturesEnabled, value, nameof(TiltGesturesEnabled));
            }
        }

        public bool ZoomGesturesEnabled
        {
            get => Preferences.Get("MapsZoomGesturesEnabledKey", true);
            
            set
            {
                Preferences.Set("MapsZoomGesturesEnabledKey", value);
                this.SetProperty(ref _zoomGesturesEnabled, value, nameof(ZoomGesturesEnabled));
            }
        }

        public bool ZoomControlsEnabled
        {
            get => Preferences.Get("MapsZoomControlsEnabledKey", true);

            set
            {
                Preferences.Set("MapsZoomControlsEnabledKey", value);
                this.SetProperty(ref _zoomControlsEnabled, value, nameof(ZoomControlsEnabled));
            }
        }

        public bool IsTrafficEnabled
        {
            // The only boolean option here that defaults to false.
            get => Preferences.Get("MapsTrafficEnabledKey", false);

            set
            {
                Preferences.Set("MapsTrafficEnabledKey", value);
                this.SetProperty(ref _isTrafficEnabled, value, nameof(IsTrafficEnabled));
            }
        }

        public bool MyLocationEnabled
        {
            get => Preferences.Get("MapsMyLocationEnabledKey", true);

            set
            {
                Preferences.Set("MapsMyLocationEnabledKey", value);
                this.SetProperty(ref _myLocationEnabled, value, nameof(MyLocationEnabled));
            }
        }

        public bool MyLocationButtonEnabled
        {
            // Kept under its own key and independent of MyLocationEnabled; nothing here ties the
            // two together.
            get => Preferences.Get("MapsMyLocationButtonEnabledKey", true);

            set
            {
                Preferences.Set("MapsMyLocationButtonEnabledKey", value);
                this.SetProperty(ref _myLocationButtonEnabled, value, nameof(MyLocationButtonEnabled));
            }
        }

        public int MapType
        {
            // Stored as a plain int with default 0; the setter accepts any int without a range
            // check.
            get => Preferences.Get("MapsMapTypeKey", 0);

            set
            {
                Preferences.Set("MapsMapTypeKey", value);
                this.SetProperty(ref _mapType, value, nameof(MapType));
            }
        }
    }
}
