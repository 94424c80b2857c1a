/*
 * Holds website addresses as string constants. Most end in a slash, and a few use plain http
 * rather than https.
 */
namespace QUATETIA.Constants
{
   /// <summary>
   /// The class has no access modifier, so it is internal to this assembly, and its constants are
   /// read through the type name.
   /// </summary>
   class Links
   {

      /// <summary>
      /// These three addresses and the group below are used as written. Every address here ends
      /// with a slash except the one that carries a page path, so appending a relative path needs
      /// care for that one.
      /// </summary>
      public const string OxMaxWebsite = "http://www.stichtingox.nl/";
      public const string KPwebsite = "https://developer.example/";
      public const string DuitsgroepWebsite = "http://duitsgroep.nl/isolatie/";


      public const string SunwindWebsite = "https://event.example/";
      public const string WindparkWebsite = "http://www.windparknijmegenbetuwe.nl/";
      public const string VandervalkWebsite = "https://www.valknijmegen.nl/";
      public const string GreencapitalWebsite = "https://greencapital2018.nl/";
      public const string BolletjeWebsite = "https://bolletje.nl/";
      public const string FietsstadWebsite = "https://wijzijnnijmegen.nl/";
      /// <summary>
      /// This is the only address that ends in a page path rather than a slash.
      /// </summary>
      public const string GraveWebsite = "https://www.grave.nl/welkom-in-grave";
      public const string OverbetuweWebsite = "https://www.overbetuwe.nl/";
      public const string LingewaardWebsite = "http://www.lingewaard.nl/";
      public const string WijchenWebsite = "https://www.wijchen.nl/";
      public const string NijmegenWebsite = "https://www.nijmegen.nl/";
      public const string BergendalWebsite = "https://www.bergendal.nl/";
      public const string KleveWebsite = "https://www.kreis-kleve.de/";
      public const string KranenburgWebsite = "https://www.kranenburg.de/";
      public const string BeuningenWebsite = "http://www.beuningen.nl/";
      public const string HeumenWebsite = "https://www.heumen.nl/";
      public const string MookWebsite = "https://www.mookenmiddelaar.nl/";
      public const string DeNlWebsite = "http://www.deutschland-nederland.eu/";
      public const string CuijkWebsite = "https://www.cuijk.nl/";
      public const string LingezegenWebsite = "http://www.parklingezegen.nl/";
   }
}
