/*
 * A Xamarin.Forms page that shows the app's name, version and build through a localized format
 * string, and opens one of two fixed web addresses in the device browser when a tap handler runs.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using QUATETIA.i18n;
using KPPage = evletro.KPPage.Abstractions.KPPage;

namespace QUATETIA
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class KPInfoPage : KPPage
    {
        /// <summary>
        /// Rebuilt on every read; the resource string is filled with name, version and build as
        /// arguments 0, 1 and 2.
        /// </summary>
        public string KpAppInfo =>
            string.Format(AppResources.KPInfoVersion,
                // Name
                AppInfo.Name,
                // Version
                AppInfo.VersionString,
                // Build
                AppInfo.BuildString
            );

        public KPInfoPage()
        {
            InitializeComponent();
        }

        public void KPwebsiteTapped(object sender, EventArgs e)
        {
            Device.OpenUri(new Uri("https://developer.example/"));
        }

        public void CymeFenwebsiteTapped(object sender, EventArgs e)
        {
            Device.OpenUri(new Uri("http://www.foundation.example/"));
        }
    }
}
