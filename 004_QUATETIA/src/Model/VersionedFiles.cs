using System.Collections.Generic;
using System.Xml.Serialization;

namespace QUATETIA.Model
{
   /// <summary>
   /// The index of versioned files, bundled with the app, kept in app storage and served by the
   /// content server.
   /// </summary>
   [XmlRoot("VersionedFiles")]
   public class VersionedFiles
   {
      /// <summary>
      /// One File element per file.
      /// </summary>
      [XmlElement("File")]
      public List<VersionedFile> Files { get; set; } = new List<VersionedFile>();
   }

   /// <summary>
   /// One file of the index: its id, version, address on the server (relative to the server's
   /// files folder) and path in app storage (relative to the app's data folder).
   /// </summary>
   public class VersionedFile : IVersionedObject
   {
      /// <summary>
      /// The id the code looks the file up by, e.g. "data/quatetia.xml".
      /// </summary>
      [XmlAttribute]
      public string Id { get; set; }

      /// <summary>
      /// A higher version on the server means the file is downloaded again.
      /// </summary>
      [XmlAttribute]
      public int Version { get; set; }

      /// <summary>
      /// Relative to the server's files folder.
      /// </summary>
      [XmlAttribute]
      public string Uri { get; set; }

      /// <summary>
      /// Relative to the app's data folder, with '/' between folders.
      /// </summary>
      [XmlAttribute]
      public string LocalPath { get; set; }
   }
}
