/*
 * Declares one callback for types to run when their page closes.
 */
namespace QUATETIA
{
   public interface IPageClosed
   {
      void OnPageClosed();
   }
}
