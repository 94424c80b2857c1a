/*
 * Defines three values; Short is zero and the default, and Long is two.
 */
namespace QUATETIA.Model
{
   public enum Length
   {
      Short,
      Medium,
      Long
   }
}
