using System;

namespace QUATETIA.Constants
{
   public static class Web
   {
      /// <summary>
      /// The environment variable QUATETIA_SERVER, when set, points both addresses below at
      /// another server, such as one on this machine ("http://127.0.0.1:8000/").
      /// </summary>
      private static readonly string Server = Environment.GetEnvironmentVariable("QUATETIA_SERVER");

      /// <summary>
      /// Must end with a slash, because the file names are appended directly, for example
      /// ServerBaseURL + "messages.xml".
      /// </summary>
      public static readonly string ServerBaseURL = Server == null ? "https://fileserver.example/files/routes/" : Server + "files/routes/";

      /// <summary>
      /// Where the versioned files are downloaded from.
      /// </summary>
      public static readonly string FilesBaseURL = Server == null ? "https://files.example/files/quatetia/" : Server + "files/quatetia/";
      public const int WebRequestTimeOut = 10000;

      public static readonly Uri VersionedFilesServerUri = new Uri($"{ServerBaseURL}versionedfiles.xml");
      public static readonly Uri MessagesUri = new Uri($"{ServerBaseURL}messages.xml");

      /// <summary>
      /// Paths relative to ServerBaseURL.
      /// </summary>
      public const string DaysLibraryRelPath = "quatetia.xml";
      public const string SuperStopsLibraryRelPath = "superstops.xml";
   }
}
