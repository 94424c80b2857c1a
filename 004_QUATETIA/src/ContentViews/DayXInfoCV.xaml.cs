/*
 * Shows a tab that lists the superstops of a day view model as buttons, filtered by which route
 * lengths (short, medium, long) are switched on. The constructor builds one button per superstop
 * once, and later filtering only re-adds a subset of those same buttons to the stack. Whenever one
 * of the three route toggles changes, the stack is cleared, refilled with the matching buttons and
 * re-striped. Clicking a button pushes a SuperStopPage for its superstop, and the view is only
 * visible while its tab is active.
 */
using evletro.CarouselTabs;
using QUATETIA.Model;
using QUATETIA.ViewModels;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QUATETIA.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DayXInfoCV : TabViewBase
    {
        private DayXVM _viewModel;

        private List<Button> SuperstopsButtons = new List<Button>();

        public DayXInfoCV(DayXVM viewModel)
        {
            _viewModel = viewModel;
            // Any change to one of the route toggles on the view model rebuilds the visible button
            // list.
            _viewModel.PropertyChanged += OnViewModelPropertyChanged;
            BindingContext = _viewModel;
            InitializeComponent();

            // This runs after InitializeComponent because UpdateVisibleSuperStopsButtons writes
            // into _superstopsButtonsStack, which comes from the XAML.
            SuperstopsButtons = ButtonsFromSuperstops(_viewModel.SuperStops);
            UpdateVisibleSuperStopsButtons();

            // The view stays hidden until the tab host calls OnBeingActiveTab.
            IsVisible = false;
        }

        /// <summary>
        /// Als kind heeft deze ContentView een lijst van Buttons (1 per tijdpunt). Iedere button krijgt een command mee
        /// Eerst maken we een lijst met Buttons aan, en pas daarna kunnne we eventueel de visibility van de button aanpassen als het een short, medium of long kaart is
        /// Op deze manier hoeven we niet iedere keer opnieuw een button aan te maken als short, medium of long geselecteerd word hieronder
        /// </summary>
        /// <param name="superstops"></param>
        private List<Button> ButtonsFromSuperstops(List<SuperStop> superstops)
        {
            var buttons = new List<Button>();

            for (int i = 0; i < superstops.Count; i++)
            {
                SuperStop superStop = superstops[i];

                // The label is day, dot, number, then the title in the view model's language: Day
                // 2, Number 3 and title "Harbour" give "2.3 Harbour". CommandParameter carries the
                // superstop so that both the filter and the click handler can read it back.
                var superStopButton = new Button
                {
                    Text = $"{superStop.Day}.{superStop.Number} " + $"{superStop.GetInfoValueOrDefault<string>("Title", _viewModel.Language)}",
                    CommandParameter = superStop
                };

                superStopButton.Clicked += OnSuperStopButtonClicked;
                superStopButton.TextColor = (Color)Application.Current.Resources["DayXTextColor"];

                buttons.Add(superStopButton);
            }

            return buttons;
        }

        private void OnViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Other property changes are ignored so the stack is not rebuilt needlessly.
            if (e.PropertyName == nameof(DayXVM.ShowShortRoute) ||
                e.PropertyName == nameof(DayXVM.ShowMediumRoute) ||
                e.PropertyName == nameof(DayXVM.ShowLongRoute))
            {
                UpdateVisibleSuperStopsButtons();
            }
        }

        private void UpdateVisibleSuperStopsButtons()
        {
            if (SuperstopsButtons == null)
            {
                return;
            }

            // Clearing first keeps the reused buttons from being added twice.
            _superstopsButtonsStack.Children.Clear();

            // A button is kept if any enabled length is in its superstop's Availability. With all
            // three toggles off, the stack stays empty.
            List<Button> showSuperStopButtons =
                new List<Button>(SuperstopsButtons.Where(b => (_viewModel.ShowShortRoute && ((b.CommandParameter as SuperStop).Availability.Contains(Model.Length.Short)))
                                                                   || (_viewModel.ShowMediumRoute && ((b.CommandParameter as SuperStop).Availability.Contains(Model.Length.Medium)))
                                                                   || (_viewModel.ShowLongRoute && ((b.CommandParameter as SuperStop).Availability.Contains(Model.Length.Long)))));

            for (int i = 0; i < showSuperStopButtons.Count(); i++)
            {
                // Striping counts only the visible buttons, so the colours keep alternating after
                // filtering. Index 0 gets the alternate colour, index 1 the regular one.
                if (i % 2 != 0)
                {
                    showSuperStopButtons[i].BackgroundColor = (Color)Application.Current.Resources["SuperstopButtonBackgroundColor"];
                }
                else
                {
                    showSuperStopButtons[i].BackgroundColor = (Color)Application.Current.Resources["SuperstopButtonAlternateBackgroundColor"];
                }

                _superstopsButtonsStack.Children.Add(showSuperStopButtons[i]);
                // The resource is an OnIdiom value, so the size depends on the device type.
                showSuperStopButtons[i].FontSize = (double)(OnIdiom<double>)Application.Current.Resources["SmallFontSize"];

            }

        }

        /// <summary>
        /// Senders that are not buttons carrying a SuperStop are ignored.
        /// </summary>
        private async void OnSuperStopButtonClicked(object sender, EventArgs eventArgs)
        {
            if (sender is Button button)
            {
                if (button.CommandParameter is SuperStop superStop)
                {
                    await Navigation.PushAsync(new SuperStopPage(superStop));
                }
            }
        }


        public override void OnBeingActiveTab()
        {
            IsVisible = true;
        }

        public override void OnBeingInactiveTab()
        {
            IsVisible = false;
        }

        public override void OnAppearing()
        {
        }

        public override void OnDisappearing()
        {
        }

        public override void OnTabClosed() { }


    }
}
