using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;

namespace QUATETIA.Model
{
   /// <summary>
   /// One info entry: a key, an optional language and a value as text, written as
   /// &lt;Info Key="Title" Language="nl"&gt;value&lt;/Info&gt;.
   /// </summary>
   public class Info
   {
      [XmlAttribute]
      public string Key { get; set; }

      /// <summary>
      /// Null (no attribute) for the entry used when none matches the asked language.
      /// </summary>
      [XmlAttribute]
      public string Language { get; set; }

      [XmlText]
      public string Value { get; set; }
   }

   /// <summary>
   /// Base of everything that carries info entries (days, routes, stops).
   /// </summary>
   public abstract class InfoObject
   {
      public List<Info> Infos { get; set; } = new List<Info>();

      /// <summary>
      /// The value of the entry with this key and language, else of the entry with this key and
      /// no language, converted to T: a string as it is, another type through its Xamarin.Forms
      /// type converter (e.g. Rectangle from "x,y,w,h"). default(T) when there is no such entry or
      /// it does not convert.
      /// </summary>
      public T GetInfoValueOrDefault<T>(string key, string language)
      {
         Info info = this.FindInfo(key, language);
         if (info?.Value == null)
            return default(T);

         string text = info.Value.Trim();
         if (typeof(T) == typeof(string))
            return (T)(object)text;

         try
         {
            Xamarin.Forms.TypeConverterAttribute attribute = typeof(T).GetTypeInfo().GetCustomAttribute<Xamarin.Forms.TypeConverterAttribute>();
            Type converterType = attribute != null ? Type.GetType(attribute.ConverterTypeName) : null;
            if (converterType != null && Activator.CreateInstance(converterType) is Xamarin.Forms.TypeConverter converter)
               return (T)converter.ConvertFromInvariantString(text);
         }
         catch
         {
         }

         return default(T);
      }

      private Info FindInfo(string key, string language)
      {
         if (this.Infos == null)
            return null;

         Info match = null;
         if (!string.IsNullOrEmpty(language))
            match = this.Infos.FirstOrDefault(i => i.Key == key && string.Equals(i.Language, language, StringComparison.OrdinalIgnoreCase));

         return match ?? this.Infos.FirstOrDefault(i => i.Key == key && string.IsNullOrEmpty(i.Language));
      }
   }
}
