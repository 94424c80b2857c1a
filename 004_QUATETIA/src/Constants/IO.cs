/*
 * Gathers embedded-resource names, local file paths and format strings, most built by prefixing a
 * shared root name.
 */
namespace QUATETIA.Constants
{
   public static class IO
   {
      public const string VersionedFilesRootName = "QUATETIA.versionedfiles.";
      
      // resource names
      public const string VersionedFilesXmlId = "versionedfiles.xml";
      /// <summary>
      /// Joins the root and the id, giving "QUATETIA.versionedfiles.versionedfiles.xml", while the
      /// local path below is the bare id.
      /// </summary>
      public const string VersionedFilesXmlResourceName = VersionedFilesRootName + VersionedFilesXmlId;
      
      
      // local paths
      public const string VersionedFilesXmlLocalPath = "versionedfiles.xml";

      public const string ResourcesRootName = "QUATETIA.resources.";
      public const string DaysLibraryId = "data/quatetia.xml";
      public const string SuperStopsLibraryId = "data/superstops.xml";

      /// <summary>
      /// The three map pins share the resources root, so renaming the root changes every pin name
      /// at once.
      /// </summary>
      public const string MapPinESuperStop = ResourcesRootName + "maps.pin_e_superstop.png";
      public const string MapPinSuperStop = ResourcesRootName + "maps.pin_superstop.png";
      public const string MapPinStartFinish = ResourcesRootName + "maps.pin_startfinish.png";

      public const string AbcInfoLibraryId = "abcinfo/abcinfo.xml";
      public const string MessagesLocalFile = "messages.xml";
      public const string MessagesLocalFolder = "messages/";
      /// <summary>
      /// Has one placeholder, so a message number of 7 gives "msg7.xml".
      /// </summary>
      public const string MessageFileNameFormat = "msg{0}.xml";
      /// <summary>
      /// Uses a 24-hour clock and carries no time zone part.
      /// </summary>
      public const string DateTimeFormat = "yyyy-MM-ddTHH:mm:ss";

      /// <summary>
      /// The two placeholders are filled in order; the waypoint path below takes only one.
      /// </summary>
      public static readonly string GpsTrackFileLocalRelPath = "gpx/2018_{0}_{1}.gpx";
      public static readonly string GpsWayPointLocalRelPath = "gpx/2018_{0}_wp.gpx";
   }
}
