// Stand-in for the Xamarin.Essentials package (device APIs): Geolocation, the phone's position
// fix. There is no GPS here: the fix is whatever the host or a test puts in Geolocation.CurrentFix.
using System;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    /// <summary>
    /// Gives the phone's current position.
    /// </summary>
    public static class Geolocation
    {
        private static volatile Location currentFix;

        /// <summary>
        /// The stand-in's hook: the phone's current fix, set by the host or a test; null (no fix) by default.
        /// </summary>
        public static Location CurrentFix
        {
            get => currentFix;
            set => currentFix = value;
        }

        /// <summary>Returns the current fix, or null when the phone has none.</summary>
        public static Task<Location> GetLocationAsync(GeolocationRequest request) => Task.FromResult(CurrentFix);
    }

    /// <summary>
    /// How precise a requested fix should be.
    /// </summary>
    public enum GeolocationAccuracy
    {
        /// <summary>The platform's default.</summary>
        Default
    }

    /// <summary>
    /// A request for a position fix.
    /// </summary>
    public class GeolocationRequest
    {
        /// <summary>Creates a request with the given accuracy and time limit.</summary>
        public GeolocationRequest(GeolocationAccuracy accuracy, TimeSpan timeout)
        {
        }
    }

    /// <summary>
    /// A position on earth.
    /// </summary>
    public class Location
    {
        /// <summary>Creates a location at the given latitude and longitude.</summary>
        public Location(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        /// <summary>Latitude in degrees.</summary>
        public double Latitude { get; set; }

        /// <summary>Longitude in degrees.</summary>
        public double Longitude { get; set; }
    }
}
