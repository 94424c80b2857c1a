using System.Collections.Generic;
using System.Xml.Serialization;

namespace QUATETIA.Model
{
   /// <summary>
   /// A GPX 1.1 file: the way points and tracks the app reads, nothing else.
   /// </summary>
   [XmlRoot("gpx", Namespace = Gpx.Namespace)]
   [XmlType(Namespace = Gpx.Namespace)]
   public class Gpx
   {
      public const string Namespace = "http://www.topografix.com/GPX/1/1";

      [XmlElement("wpt")]
      public List<WayPoint> WayPoints { get; set; } = new List<WayPoint>();

      [XmlElement("trk")]
      public List<Track> Tracks { get; set; } = new List<Track>();
   }

   /// <summary>
   /// A track with one segment.
   /// </summary>
   [XmlType(Namespace = Gpx.Namespace)]
   public class Track
   {
      [XmlElement("trkseg")]
      public TrackSegment TrackSegment { get; set; }
   }

   [XmlType(Namespace = Gpx.Namespace)]
   public class TrackSegment
   {
      [XmlElement("trkpt")]
      public List<TrackPoint> TrackPoints { get; set; } = new List<TrackPoint>();
   }

   [XmlType(Namespace = Gpx.Namespace)]
   public class TrackPoint
   {
      [XmlAttribute("lat")]
      public double Latitude { get; set; }

      [XmlAttribute("lon")]
      public double Longitude { get; set; }
   }

   /// <summary>
   /// A way point; Type is STARTFINISH, SuperStop or SuperStopCharger, and a stop's Name is its
   /// Number.
   /// </summary>
   [XmlType(Namespace = Gpx.Namespace)]
   public class WayPoint
   {
      [XmlAttribute("lat")]
      public double Latitude { get; set; }

      [XmlAttribute("lon")]
      public double Longitude { get; set; }

      [XmlElement("name")]
      public string Name { get; set; }

      [XmlElement("desc")]
      public string Description { get; set; }

      [XmlElement("type")]
      public string Type { get; set; }
   }
}
