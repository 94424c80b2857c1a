/*
 * Builds a day detail page whose carousel holds three tabs sharing one view model made from the
 * day and its super stops. A stored preference picks which location tab is built, and an optional
 * flag opens the page on it. Tap handlers flip route flags on the view model, and closing the page
 * tells each tab to close and drops the references.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using evletro.CarouselTabs;
using QUATETIA.Model;
using QUATETIA.ViewModels;
using QUATETIA.ContentViews;
using evletro.KPPage.Abstractions;
using QUATETIA.Converters;

namespace QUATETIA
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DayXPage : evletro.KPPage.Abstractions.KPPage, IPageClosed
    {
        DayXVM _viewModel;

        TabViewBase _locationTab;
        DayXInfoCV _infoTab;
        DayXMapCV _mapTab;

        public DayXPage(Day day, List<SuperStop> superStops, bool gotoMapsTab = false)
        {
            // Assigned before InitializeComponent, so the context is in place when the
            // XAML-defined controls are created.
            BindingContext = _viewModel = new DayXVM(day, superStops);
            InitializeComponent();

            // With no stored value the preference reads true, so the map-based location tab is the
            // default.
            if (Preferences.Get("AllowGoogleMapsKey", true))
            {
                _locationTab = new DayXLocationCV(_viewModel) { ActiveImage = "progress_active.png", InactiveImage = "progress_inactive.png", Title = "Location" };
            }
            else
            {
                // This variant takes the raw day and stops rather than the shared view model.
                _locationTab = new DayXLocationDisabledCV(day, superStops) { ActiveImage = "progress_active.png", InactiveImage = "progress_inactive.png", Title = "Location" };
            }
            _infoTab = new DayXInfoCV(_viewModel) { ActiveImage = "description_active.png", InactiveImage = "description_inactive.png", Title = "Info" };
            _mapTab = new DayXMapCV(_viewModel) { ActiveImage = "superstops_active.png", InactiveImage = "superstops_inactive.png", Title = "Map" };
            _ctv.ItemsSource = new List<TabViewBase>()
            {
                _infoTab, _mapTab, _locationTab
            };

            // With the order info, map, location, the loop sets Position to 2; it compares
            // references, so either location variant matches.
            if (gotoMapsTab)
            {
                for (int i = 0; i < _ctv.ItemsSource.Count; i++)
                {
                    if (_ctv.ItemsSource[i] == _locationTab) _ctv.Position = i;
                }
            }
        }

        void OnShortTapped(object sender, EventArgs e) => _viewModel.ShowShortRoute = !_viewModel.ShowShortRoute;

        void OnMediumTapped(object sender, EventArgs e) => _viewModel.ShowMediumRoute = !_viewModel.ShowMediumRoute;

        void OnLongTapped(object sender, EventArgs e) => _viewModel.ShowLongRoute = !_viewModel.ShowLongRoute;


        protected override bool OnBackButtonPressed()
        {
            OnPageClosed();
            return base.OnBackButtonPressed();
        }


        /// <summary>
        /// Everything is null-checked and then nulled, so a second call does nothing.
        /// </summary>
        public void OnPageClosed()
        {
            _infoTab?.OnTabClosed();
            _mapTab?.OnTabClosed();
            _locationTab?.OnTabClosed();

            _ctv?.ItemsSource.Clear();
            _infoTab = null;
            _mapTab = null;
            _locationTab = null;
            _ctv = null;
        }
    }
}
