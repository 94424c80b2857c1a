using Xamarin.Forms;

namespace evletro.CarouselTabs
{
   /// <summary>
   /// Base of every tab in a CarouselTabbedView. A tab shows or hides itself in
   /// OnBeingActiveTab and OnBeingInactiveTab, and releases what it holds in OnTabClosed.
   /// </summary>
   public abstract class TabViewBase : ContentView, ICarouselTabView
   {
      /// <summary>
      /// Shown in the tab's header while it is the selected tab.
      /// </summary>
      public ImageSource ActiveImage { get; set; }

      /// <summary>
      /// Shown in the tab's header while another tab is selected.
      /// </summary>
      public ImageSource InactiveImage { get; set; }

      /// <summary>
      /// Shown in the tab's header.
      /// </summary>
      public string Title { get; set; }

      /// <summary>
      /// Called when the carousel selects this tab.
      /// </summary>
      public abstract void OnBeingActiveTab();

      /// <summary>
      /// Called when the carousel leaves this tab for another.
      /// </summary>
      public abstract void OnBeingInactiveTab();

      /// <summary>
      /// Called when the page holding the carousel appears.
      /// </summary>
      public abstract void OnAppearing();

      /// <summary>
      /// Called when the page holding the carousel disappears.
      /// </summary>
      public abstract void OnDisappearing();

      /// <summary>
      /// Called by the page when it closes; the tab is not used afterwards.
      /// </summary>
      public abstract void OnTabClosed();
   }
}
