/*
 * Defines three values; All comes first, so it is zero and the default.
 */
namespace QUATETIA
{
   public enum Audience
   {
      All,
      Android,
      iOS
   }
}
