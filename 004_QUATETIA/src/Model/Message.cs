using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace QUATETIA.Model
{
   /// <summary>
   /// The server's message list.
   /// </summary>
   public class Messages
   {
      [XmlElement("Message")]
      public List<Message> Items { get; set; } = new List<Message>();
   }

   /// <summary>
   /// A message for the day in Date, meant for the platforms in Audience; IsRead is kept on the
   /// phone.
   /// </summary>
   public class Message
   {
      [XmlAttribute]
      public int Id { get; set; }

      [XmlAttribute]
      public Audience Audience { get; set; }

      [XmlAttribute]
      public DateTime Date { get; set; }

      [XmlAttribute]
      public bool IsRead { get; set; }

      public string Title { get; set; }

      public string Text { get; set; }
   }
}
