using System.Collections.Generic;
using System.Xml.Serialization;

namespace QUATETIA.Model
{
   /// <summary>
   /// All event days, read from data/quatetia.xml.
   /// </summary>
   public class DaysLibrary
   {
      [XmlElement("Day")]
      public List<Day> Days { get; set; } = new List<Day>();
   }

   /// <summary>
   /// One event day; its infos hold Title, Description and Photo (the id of the day's map image).
   /// </summary>
   public class Day : InfoObject
   {
      /// <summary>
      /// 1 to 4.
      /// </summary>
      [XmlAttribute]
      public int Number { get; set; }

      [XmlArrayItem("Place")]
      public string[] Places { get; set; }

      [XmlElement("Route")]
      public List<Route> Routes { get; set; } = new List<Route>();
   }

   /// <summary>
   /// One of a day's routes; its infos hold Map (the id of the route's overlay image).
   /// </summary>
   public class Route : InfoObject
   {
      [XmlAttribute]
      public Length Length { get; set; }

      /// <summary>
      /// In kilometres.
      /// </summary>
      [XmlAttribute]
      public double Distance { get; set; }
   }
}
