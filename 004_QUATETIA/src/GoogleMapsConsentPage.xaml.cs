/*
 * Records the user's map consent choice in Xamarin.Essentials Preferences: the switch stores the
 * allow flag as it toggles, and the button marks the question as answered before showing the
 * default pages.
 */
using System;
using evletro.KPPage.Abstractions;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QUATETIA
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GoogleMapsConsentPage : KPPage
    {
        public GoogleMapsConsentPage()
        {
            InitializeComponent();
        }

        private void Switch_Toggled(object sender, ToggledEventArgs e)
        {
            // Writes on every toggle, so the stored value follows the switch even if the button is
            // never pressed.
            Preferences.Set("AllowGoogleMapsKey", e.Value);
        }

        private async void Button_Clicked(object sender, EventArgs e)
        {
            Preferences.Set("DidAskUserMapsConsentKey", true);
            // The asked flag is already saved before this awaited call starts.
            await InitPage.ShowDefaultPages();
        }
    }
}
