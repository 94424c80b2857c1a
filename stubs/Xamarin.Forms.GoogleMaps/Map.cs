// Stand-in for the Xamarin.Forms.GoogleMaps package: the Map view. There is no map renderer;
// the view keeps what the app gives it (camera, region, pins, polylines, settings) and raises
// InfoWindowClicked when the host or a test taps a pin's info window.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Xamarin.Forms.GoogleMaps
{
    /// <summary>
    /// A Google map view.
    /// </summary>
    public class Map : View
    {
        /// <summary>Bindable property for <see cref="IsTrafficEnabled"/>.</summary>
        public static readonly BindableProperty IsTrafficEnabledProperty =
            BindableProperty.Create(nameof(IsTrafficEnabled), typeof(bool), typeof(Map), false);

        /// <summary>Bindable property for <see cref="MapType"/>.</summary>
        public static readonly BindableProperty MapTypeProperty =
            BindableProperty.Create(nameof(MapType), typeof(MapType), typeof(Map), MapType.Street);

        /// <summary>Bindable property for <see cref="MyLocationEnabled"/>.</summary>
        public static readonly BindableProperty MyLocationEnabledProperty =
            BindableProperty.Create(nameof(MyLocationEnabled), typeof(bool), typeof(Map), false);

        private MapSpan visibleRegion;

        /// <summary>Raised when a pin's info window is tapped.</summary>
        public event EventHandler<InfoWindowClickedEventArgs> InfoWindowClicked;

        /// <summary>The camera the map starts with.</summary>
        public CameraUpdate InitialCameraUpdate { get; set; }

        /// <summary>The map's controls and gestures.</summary>
        public UiSettings UiSettings { get; } = new UiSettings();

        /// <summary>Whether traffic is shown.</summary>
        public bool IsTrafficEnabled
        {
            get => (bool)GetValue(IsTrafficEnabledProperty);
            set => SetValue(IsTrafficEnabledProperty, value);
        }

        /// <summary>The kind of map shown.</summary>
        public MapType MapType
        {
            get => (MapType)GetValue(MapTypeProperty);
            set => SetValue(MapTypeProperty, value);
        }

        /// <summary>Whether the phone's location is shown.</summary>
        public bool MyLocationEnabled
        {
            get => (bool)GetValue(MyLocationEnabledProperty);
            set => SetValue(MyLocationEnabledProperty, value);
        }

        /// <summary>The pins on the map.</summary>
        public IList<Pin> Pins { get; } = new ObservableCollection<Pin>();

        /// <summary>The lines drawn on the map.</summary>
        public IList<Polyline> Polylines { get; } = new ObservableCollection<Polyline>();

        /// <summary>The region last moved to, or null.</summary>
        public MapSpan VisibleRegion
        {
            get => visibleRegion;
            private set
            {
                visibleRegion = value;
                OnPropertyChanged();
            }
        }

        /// <summary>Moves the camera to show <paramref name="span"/>.</summary>
        public void MoveToRegion(MapSpan span, bool animate = true)
        {
            VisibleRegion = span;
        }

        /// <summary>The stand-in's hook: taps <paramref name="pin"/>'s info window, raising <see cref="InfoWindowClicked"/>.</summary>
        public void SendInfoWindowClicked(Pin pin)
        {
            InfoWindowClicked?.Invoke(this, new InfoWindowClickedEventArgs(pin));
        }
    }

    /// <summary>
    /// The map's controls and gestures.
    /// </summary>
    public class UiSettings
    {
        /// <summary>Whether the compass is shown.</summary>
        public bool CompassEnabled { get; set; }

        /// <summary>Whether rotating is allowed.</summary>
        public bool RotateGesturesEnabled { get; set; }

        /// <summary>Whether panning is allowed.</summary>
        public bool ScrollGesturesEnabled { get; set; }

        /// <summary>Whether tilting is allowed.</summary>
        public bool TiltGesturesEnabled { get; set; }

        /// <summary>Whether pinch zooming is allowed.</summary>
        public bool ZoomGesturesEnabled { get; set; }

        /// <summary>Whether the zoom buttons are shown.</summary>
        public bool ZoomControlsEnabled { get; set; }

        /// <summary>Whether the my-location button is shown.</summary>
        public bool MyLocationButtonEnabled { get; set; }
    }

    /// <summary>
    /// The kind of map; MapSettingsPage casts picker indexes to it, so the order matters.
    /// </summary>
    public enum MapType
    {
        /// <summary>Streets.</summary>
        Street,
        /// <summary>Satellite photos.</summary>
        Satellite,
        /// <summary>Satellite photos with streets.</summary>
        Hybrid,
        /// <summary>Terrain.</summary>
        Terrain,
        /// <summary>No map tiles.</summary>
        None
    }

    /// <summary>
    /// Data for <see cref="Map.InfoWindowClicked"/>.
    /// </summary>
    public class InfoWindowClickedEventArgs : EventArgs
    {
        /// <summary>Creates the event data for <paramref name="pin"/>.</summary>
        public InfoWindowClickedEventArgs(Pin pin)
        {
            Pin = pin;
        }

        /// <summary>The pin whose info window was tapped.</summary>
        public Pin Pin { get; }
    }
}
