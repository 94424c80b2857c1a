// Stand-in for the Xamarin.Forms.GoogleMaps package: what the app puts on a map (pins, their
// icons, polylines) and where (positions, spans, camera updates).
using System;
using System.Collections.Generic;
using System.IO;

namespace Xamarin.Forms.GoogleMaps
{
    /// <summary>
    /// A position in degrees.
    /// </summary>
    public struct Position
    {
        /// <summary>Creates a position.</summary>
        public Position(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        /// <summary>Latitude in degrees.</summary>
        public double Latitude { get; }

        /// <summary>Longitude in degrees.</summary>
        public double Longitude { get; }
    }

    /// <summary>
    /// A region around a centre.
    /// </summary>
    public class MapSpan
    {
        /// <summary>Creates a span around <paramref name="center"/>.</summary>
        public MapSpan(Position center, double latitudeDegrees, double longitudeDegrees)
        {
            Center = center;
        }

        /// <summary>The centre.</summary>
        public Position Center { get; }
    }

    /// <summary>
    /// A camera move.
    /// </summary>
    public class CameraUpdate
    {
        internal CameraUpdate()
        {
        }
    }

    /// <summary>
    /// Makes camera updates.
    /// </summary>
    public static class CameraUpdateFactory
    {
        /// <summary>A camera centred on <paramref name="position"/> at <paramref name="zoom"/>.</summary>
        public static CameraUpdate NewPositionZoom(Position position, double zoom) => new CameraUpdate();
    }

    /// <summary>
    /// A pin's image.
    /// </summary>
    public class BitmapDescriptor
    {
        internal BitmapDescriptor()
        {
        }
    }

    /// <summary>
    /// Makes pin images.
    /// </summary>
    public static class BitmapDescriptorFactory
    {
        /// <summary>An image read from <paramref name="stream"/>.</summary>
        /// <exception cref="ArgumentNullException"><paramref name="stream"/> is null.</exception>
        public static BitmapDescriptor FromStream(Stream stream)
        {
            if (stream == null)
            {
                throw new ArgumentNullException(nameof(stream));
            }
            return new BitmapDescriptor();
        }
    }

    /// <summary>
    /// A marker on the map.
    /// </summary>
    public class Pin
    {
        /// <summary>Any object the app attaches.</summary>
        public object Tag { get; set; }

        /// <summary>The info window's title.</summary>
        public string Label { get; set; }

        /// <summary>The info window's second line.</summary>
        public string Address { get; set; }

        /// <summary>Where the pin stands.</summary>
        public Position Position { get; set; }

        /// <summary>The pin's image, or null for the default.</summary>
        public BitmapDescriptor Icon { get; set; }
    }

    /// <summary>
    /// A line through positions.
    /// </summary>
    public class Polyline
    {
        /// <summary>The line's colour.</summary>
        public Color StrokeColor { get; set; }

        /// <summary>The line's width.</summary>
        public float StrokeWidth { get; set; }

        /// <summary>The points the line passes.</summary>
        public IList<Position> Positions { get; } = new List<Position>();
    }
}
