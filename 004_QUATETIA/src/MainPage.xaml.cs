/*
 * Main page that binds a view model and pushes other pages when its buttons are tapped. A tapped
 * day button plays a shrink-and-restore animation and then opens a page with that day and its
 * matching stops. The message viewer's change timer runs only while the page is on screen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QUATETIA.i18n;
using QUATETIA.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QUATETIA
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainPage : evletro.KPPage.Abstractions.KPPage
    {
        MainPageVM _viewModel;

        public MainPage()
        {
            _viewModel = new MainPageVM();
            // The binding context is set before InitializeComponent, so bindings built while
            // loading the XAML already see the view model.
            BindingContext = _viewModel;

            InitializeComponent();
        }

        async void OnAbcButtonClicked(object sender, EventArgs eventArgs)
        {
            await Navigation.PushAsync(new AbcPage());
        }

        async void OnSponsorButtonClicked(object sender, EventArgs eventArgs)
        {
            await Navigation.PushAsync(new SponsorPage());
        }

        /// <summary>
        /// Set for the whole tap, across the animation and navigation awaits, so repeated taps open
        /// only one day page.
        /// </summary>
        bool clicked = false;
        static object clickedLock = new object();

        async void OnDayClicked(object sender, int dayNumber)
        {
            if (_viewModel?.DaysLibrary?.Days?.Count>0 && !clicked)
            {
                lock (clickedLock)
                {
                    // Re-checked under the lock so two racing taps cannot both pass the outer
                    // test.
                    if (clicked)
                        return;
                    else
                        clicked = true;
                }


                if (sender is ContentViews.DayButton button)
                {
                    await button.ScaleTo(0.8, 100);
                    await button.ScaleTo(1, 100);

                    // Only 1 to Count is accepted: with 5 days, a 0 or a 6 skips navigation but
                    // still clears the flag.
                    if (dayNumber <= _viewModel.DaysLibrary.Days.Count && dayNumber > 0)
                    {
                        var day = _viewModel.DaysLibrary.Days.Where(d => d.Number == dayNumber).FirstOrDefault();
                        // Stops are matched by day number, so a day missing from the library
                        // yields stops whose Day is null; stops that failed to load give none.
                        List<Model.SuperStop> superstops = new List<Model.SuperStop>(_viewModel?.SuperStopsLibrary?.SuperStops?.Where(s => s.Day == day?.Number) ?? Enumerable.Empty<Model.SuperStop>());
                        await Navigation.PushAsync(new DayXPage(day, superstops));

                    }
                }

                clicked = false;
            }

        }

        async void OnMessagesViewerTapped(object sender, EventArgs args)
        {
            await Navigation.PushAsync(new MessagesPage());
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            _messagesViewer.StartChangeTimer();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            // Stopped here to pair with the start in OnAppearing.
            _messagesViewer.StopChangeTimer();
        }


    }
}
