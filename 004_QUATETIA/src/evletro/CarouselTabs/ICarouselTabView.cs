/*
 * Sets out a tab view's contract: active and inactive images, a title, and callbacks for becoming
 * active or inactive and for appearing or disappearing.
 */
using Xamarin.Forms;

namespace evletro.CarouselTabs
{
   public interface ICarouselTabView
   {
      ImageSource ActiveImage { get; set; }
      ImageSource InactiveImage { get; set; }
      string Title { get; set; }
      void OnBeingActiveTab();
      void OnBeingInactiveTab();
      void OnAppearing();
      void OnDisappearing();
   }
}
