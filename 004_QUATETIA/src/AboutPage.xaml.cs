/*
 * Shows an about page whose OK button pops it off the navigation stack, and keeps a "show no more"
 * flag in device preferences.
 */
using Microsoft.AppCenter.Crashes;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QUATETIA {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AboutPage : evletro.KPPage.Abstractions.KPPage {

        /// <summary>
        /// The flag defaults to false until set and persists across app restarts.
        /// </summary>
        public bool ShowNoMore {
            get => Preferences.Get("AboutPageShowNoMoreKey", false);
            set => Preferences.Set("AboutPageShowNoMoreKey", value);
        }

        public AboutPage() {
            InitializeComponent();
        }

        void OkButtonClicked(object sender, EventArgs e) {
            // Passing false pops without animation.
            Navigation.PopAsync(false);
        }

    }
}
