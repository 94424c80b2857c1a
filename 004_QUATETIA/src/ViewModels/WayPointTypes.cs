/*
 * Defines three values; StartFinish is zero and the default value.
 */
namespace QUATETIA.ViewModels
{
   public enum WayPointTypes
   {
      StartFinish,
      SuperStop,
      SuperStopCharger
   }
}
