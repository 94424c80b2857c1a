/*
 * Loads one day's three GPS tracks and its way-point file from the versioned files folder in the
 * background, and computes a bounding box over the tracks. ReadGpsData returns at once; the load
 * runs on a worker thread and ends by sending the "GpsDataRead" message, which listeners must wait
 * for before they use Gpxes, WayPoints or BoundingRect.
 */
using QUATETIA.Model;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using static QUATETIA.Constants.IO;

namespace QUATETIA.ViewModels
{
    internal class GpxVM : ViewModelBase
    {
        private List<Gpx>? _gpxes;

        private Gpx? _wayPoints;

        private int _dayNumber;

        public List<Gpx>? Gpxes
        {
            get => this._gpxes;
        
            set => this.SetProperty(ref _gpxes, value, nameof(Gpxes));
        }

        public Gpx? WayPoints
        {
            get => this._wayPoints;
        
            set => this.SetProperty(ref _wayPoints, value, nameof(WayPoints));
        }

                
        public GpxVM(int dayNumber)
        {
            this._dayNumber = dayNumber;
        }

        public void ReadGpsData()
        {
            // The task is not awaited, so callers learn of completion only through the message.
            Task.Run(() =>
            {
                ReadGpsDataPrivate();

            }).ConfigureAwait(false);
        }

        private void ReadGpsDataPrivate ()
        {
            try
            {
                // The list is assigned only when all three track files load, in the order s, m, l,
                // which gives indices 0, 1 and 2; if any of them fails, Gpxes keeps its previous
                // value and WayPoints is not read.
                this.Gpxes = new List<Gpx>()
                {
                    ReadXmlObject.FromLocalFileSystem<Gpx>
                    (VersionedFilesVM.Current.LocalPath(string.Format(GpsTrackFileLocalRelPath, this._dayNumber, "s"))),
                    ReadXmlObject.FromLocalFileSystem<Gpx>
                    (VersionedFilesVM.Current.LocalPath(string.Format(GpsTrackFileLocalRelPath, this._dayNumber, "m"))),
                    ReadXmlObject.FromLocalFileSystem<Gpx>
                    (VersionedFilesVM.Current.LocalPath(string.Format(GpsTrackFileLocalRelPath, this._dayNumber, "l"))),
                };

                this.WayPoints = ReadXmlObject.FromLocalFileSystem<Gpx>(VersionedFilesVM.Current.LocalPath(string.Format(GpsWayPointLocalRelPath, this._dayNumber)));
            }
            catch
            {
                // read failed: track/way-point files not found, are corrupt, ...
            }
            finally
            {
                // Sent after success and after failure alike, so a listener must check Gpxes for
                // null itself.
                MessagingCenter.Send(this, "GpsDataRead");
            }
        }

        public RouteBoundingRect BoundingRect()
        {

            if (Gpxes == null)
                throw new Exception();


            // Starts from inverted extremes so that the first point sets every bound. Example:
            // points (47.1, 8.2) and (46.9, 8.5) give MinLat 46.9, MaxLat 47.1, MinLon 8.2 and
            // MaxLon 8.5; with no points the rect stays inverted.
            RouteBoundingRect brect = new RouteBoundingRect{
                MinLat = 90.0,
                MaxLat = -90.0,
                MinLon = 180.0,
                MaxLon = -180.0,
            };

            for (int i = 0; i < 3; i ++)
            {

                // Only the first segment of the first track in each of the first three entries is
                // scanned.
                foreach (TrackPoint point in Gpxes[i].Tracks[0].TrackSegment.TrackPoints)
                {
                    if (point.Latitude < brect.MinLat)
                        brect.MinLat = point.Latitude;

                    if (point.Latitude > brect.MaxLat)
                        brect.MaxLat = point.Latitude;

                    if (point.Longitude < brect.MinLon)
                        brect.MinLon = point.Longitude;

                    if (point.Longitude > brect.MaxLon)
                        brect.MaxLon = point.Longitude;
                }
            }

            return brect;
        }

        public override void Dispose()
        {
            _gpxes = null;
            _wayPoints = null;

            base.Dispose();
        }
    }

    public class RouteBoundingRect
    {
        public double MinLat { get; set; }

        public double MinLon { get; set; }

        public double MaxLat { get; set; }

        public double MaxLon { get; set; }
    }
}
