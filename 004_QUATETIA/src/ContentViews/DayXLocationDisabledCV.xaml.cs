/*
 * Shows a tab view that keeps the given day and stop list only to rebuild a page from them. When a
 * Switch toggles on, it pops the current page and pushes a new DayXPage built from the same day
 * and stops with true, both without animation. Visibility follows the tab: hidden when
 * constructed, shown when active, hidden when inactive.
 */
using System.Collections.Generic;

using FFImageLoading.Forms;

using evletro.CarouselTabs;

using QUATETIA.Model;

using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QUATETIA.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DayXLocationDisabledCV : TabViewBase
    {
        Day _day;
        List<SuperStop> _superStops;

        /// <summary>
        /// Stored as a device preference; defaults to true when the key has never been set.
        /// </summary>
        public bool AllowGoogleMaps { get { return Preferences.Get ("AllowGoogleMapsKey", true); } set { Preferences.Set ("AllowGoogleMapsKey", value); } }

        public DayXLocationDisabledCV (Day day, List<SuperStop> superStops)
        {
            _day = day;
            _superStops = superStops;

            // Stays hidden until OnBeingActiveTab makes it visible.
            IsVisible = false;

            InitializeComponent ();
        }

        private void Switch_Toggled (object sender, ToggledEventArgs e)
        {
            // Only switching on acts; switching off does nothing.
            if (sender is Switch && e.Value)
            {
                // Popping first makes the new page take the current one's place instead of
                // stacking above it.
                Navigation.PopAsync (false);
                Navigation.PushAsync (new DayXPage (_day, _superStops, true), false);
            }
        }

        public override void OnBeingActiveTab ()
        {
            IsVisible = true;
        }

        public override void OnBeingInactiveTab ()
        {
            IsVisible = false;
        }

        public override void OnAppearing ()
        {
            
        }

        public override void OnDisappearing ()
        {
            
        }

        public override void OnTabClosed ()
        {
        }
    }
}
