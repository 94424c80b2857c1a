using System.Collections.Generic;
using System.Xml.Serialization;
using SkiaSharp;
using Xamarin.Forms;

namespace QUATETIA.Model
{
   /// <summary>
   /// All stops of all days, read from data/superstops.xml.
   /// </summary>
   public class SuperStopsLibrary
   {
      [XmlElement("SuperStop")]
      public List<SuperStop> SuperStops { get; set; } = new List<SuperStop>();
   }

   /// <summary>
   /// A stop on a day's routes; its infos hold Title, Description, Photo (id of its photo),
   /// PhotoLocationOnMap ("x,y,w,h" on the day's map) and, for some, LinkToMoreInfo.
   /// </summary>
   public class SuperStop : InfoObject
   {
      [XmlAttribute]
      public int Day { get; set; }

      /// <summary>
      /// Unique in the library; also the name of the stop's way point in the GPX file.
      /// </summary>
      [XmlAttribute]
      public int Number { get; set; }

      /// <summary>
      /// The route lengths that pass this stop.
      /// </summary>
      public List<Length> Availability { get; set; } = new List<Length>();

      /// <summary>
      /// The stop's point on the day's map image, in pixels.
      /// </summary>
      public Point Location { get; set; }

      /// <summary>
      /// The loaded photo, set by the map tab.
      /// </summary>
      [XmlIgnore]
      public SKBitmap SKBitmap { get; set; }

      /// <summary>
      /// Where the photo is drawn on the map, set by the map tab.
      /// </summary>
      [XmlIgnore]
      public SKRect BitmapDrawRect { get; set; }

      /// <summary>
      /// The point of BitmapDrawRect closest to Location, where the arrow starts.
      /// </summary>
      [XmlIgnore]
      public SKPoint ArrowCloseEnd { get; set; }
   }
}
