using evletro.KPPage.Abstractions;
using Xamarin.Essentials;
using Xamarin.Forms.Xaml;

namespace QUATETIA.Pages
{
    /// <summary>
    /// The privacy statement, with the switch that allows or refuses Google Maps.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PrivacyPage : KPPage
    {
        /// <summary>
        /// Kept in Preferences, true when nothing is stored yet; the switch writes through here via
        /// its binding.
        /// </summary>
        public bool AllowGoogleMaps
        {
            get { return Preferences.Get("AllowGoogleMapsKey", true); }
            set { Preferences.Set("AllowGoogleMapsKey", value); }
        }

        public PrivacyPage()
        {
            InitializeComponent();
        }
    }
}
