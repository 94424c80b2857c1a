using System;

namespace QUATETIA.Constants
{
   public static class Web
   {
      /// <summary>
      /// Must end with a slash, because the file names are appended directly, for example
      /// ServerBaseURL + "messages.xml".
      /// </summary>
      public const string ServerBaseURL = "https://fileserver.example/files/routes/";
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
