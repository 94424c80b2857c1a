/*
 * A menu page whose tap handlers each push a fresh page onto the navigation stack without
 * animation, or pop the menu itself to close it; it also exposes a version string for display.
 */
using evletro.KPPage.Abstractions;
using QUATETIA.Pages;
using System;
using TouchTracking;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QUATETIA
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MenuPage : KPPage
    {
        /// <summary>
        /// Fills the localized template's format arguments in order: app name, version, build.
        /// </summary>
        public string AppVersionInfo => string.Format(
          i18n.AppResources.KPInfoVersion, AppInfo.Name, AppInfo.VersionString, AppInfo.BuildString);

        public MenuPage()
        {
            InitializeComponent();
        }

        private async void CloseMenuTapped(object sender, EventArgs eventArgs)
        {
            // Popping removes this menu page and returns to whatever page pushed it.
            await Navigation.PopAsync(false);
        }

        private async void AboutTapped(object sender, EventArgs eventArgs)
        {
            // A new page instance is created on every tap, so repeated taps stack duplicate pages.
            await Navigation.PushAsync(new AboutPage(), false);
        }

        private async void MunicipalitiesTapped(object sender, EventArgs eventArgs)
        {
            await Navigation.PushAsync(new MunicipalitiesPage(), false);
        }

        private async void AboutAppTapped(object sender, EventArgs eventArgs)
        {
            await Navigation.PushAsync(new KPInfoPage(), false);
        }

        private async void ContactTapped(object sender, EventArgs eventArgs)
        {
            await Navigation.PushAsync(new ContactPage(), false);
        }

        private async void PrivacyTapped(object sender, EventArgs eventArgs)
        {
            await Navigation.PushAsync(new PrivacyPage(), false);
        }
    } 
}
