using System.Collections.Generic;
using System.Xml.Serialization;

namespace QUATETIA.Model
{
   /// <summary>
   /// The practical event info, A to Z, read from abcinfo/abcinfo.xml.
   /// </summary>
   public class AbcInfoLibrary
   {
      [XmlElement("AbcInfo")]
      public List<AbcInfo> AbcInfos { get; set; } = new List<AbcInfo>();
   }

   /// <summary>
   /// One info item: a heading and the id of the versioned text file holding its text.
   /// </summary>
   public class AbcInfo
   {
      /// <summary>
      /// The versioned-file id of the text file, e.g. "abcinfo/a.txt".
      /// </summary>
      [XmlAttribute]
      public string Id { get; set; }

      [XmlAttribute]
      public string Title { get; set; }

      /// <summary>
      /// Filled from the text file by AbcInfoVM.
      /// </summary>
      [XmlIgnore]
      public string Text { get; set; }
   }
}
