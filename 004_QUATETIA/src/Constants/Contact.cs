/*
 * Holds the emergency phone number as one constant string for the app.
 */
namespace QUATETIA.Constants
{
   public class Contact
   {

      public const string EmergencyNumber = "+31 6 12345678";
   }
}
