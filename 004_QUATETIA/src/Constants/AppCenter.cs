/*
 * Holds keys for two platforms in one string, as semicolon-separated platform=key pairs.
 */
namespace QUATETIA.Constants
{
   public static class AppCenter
   {

      public const string keys = "ios=<ios-app-secret>;android=<android-app-secret>";
   }
}
