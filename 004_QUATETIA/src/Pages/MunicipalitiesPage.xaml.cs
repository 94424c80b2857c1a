/*
 * Binds the fixed list of municipality names and websites to the page. When an element bound to
 * one of those pairs is tapped, the handler passes that pair's website address to Device.OpenUri.
 * The handler finds the pair through the sender's BindingContext, so it does not depend on which
 * kind of element raised the tap.
 */
using System;
using System.Collections.Generic;
using evletro.KPPage.Abstractions;
using QUATETIA.Constants;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QUATETIA.Pages
{
    /// <summary>
    /// Lists the partner municipalities; tapping a name opens its website.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MunicipalitiesPage : KPPage
    {
        /// <summary>
        /// Name (Key) and website (Value) of each municipality, in the order shown.
        /// </summary>
        private static readonly List<KeyValuePair<string, string>> Municipalities = new List<KeyValuePair<string, string>>
        {
            new KeyValuePair<string, string>("Grave", Links.GraveWebsite),
            new KeyValuePair<string, string>("Overbetuwe", Links.OverbetuweWebsite),
            new KeyValuePair<string, string>("Lingewaard", Links.LingewaardWebsite),
            new KeyValuePair<string, string>("Wijchen", Links.WijchenWebsite),
            new KeyValuePair<string, string>("Nijmegen", Links.NijmegenWebsite),
            new KeyValuePair<string, string>("Berg en Dal", Links.BergendalWebsite),
            new KeyValuePair<string, string>("Kleve", Links.KleveWebsite),
            new KeyValuePair<string, string>("Kranenburg", Links.KranenburgWebsite),
            new KeyValuePair<string, string>("Beuningen", Links.BeuningenWebsite),
            new KeyValuePair<string, string>("Heumen", Links.HeumenWebsite),
            new KeyValuePair<string, string>("Mook en Middelaar", Links.MookWebsite),
            new KeyValuePair<string, string>("Deutschland-Nederland", Links.DeNlWebsite),
            new KeyValuePair<string, string>("Cuijk", Links.CuijkWebsite),
            new KeyValuePair<string, string>("Park Lingezegen", Links.LingezegenWebsite),
        };

        public MunicipalitiesPage()
        {
            // Set before InitializeComponent so the bindings that the XAML creates find the list
            // already in place.
            BindingContext = Municipalities;
            InitializeComponent();
        }

        private void OnMunicipalityTapped(object sender, EventArgs e)
        {
            // A null sender, or one whose BindingContext is not a name and website pair, is
            // ignored. A website string that is not an absolute address makes new Uri throw.
            if ((sender as BindableObject)?.BindingContext is KeyValuePair<string, string> municipality)
                Device.OpenUri(new Uri(municipality.Value));
        }
    }
}
