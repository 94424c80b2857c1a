/*
 * Message names whose values equal their own constant names, through nameof.
 */
namespace QUATETIA.Constants
{
   public class MessagingCenter
   {
      public const string NewMessageReceived = nameof(NewMessageReceived);

      public const string GpsDataRead = nameof(GpsDataRead);
   }
}
