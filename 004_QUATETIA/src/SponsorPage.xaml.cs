/*
 * A page with eight handlers, each with the (sender, EventArgs) event signature, that opens one
 * fixed web address outside the app through Device.OpenUri; there is no state.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QUATETIA
{

	[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SponsorPage : evletro.KPPage.Abstractions.KPPage
	{
		public SponsorPage()
		{
			// Builds the layout declared in the page's XAML, so it must run before the page is
			// shown.
			InitializeComponent();
		}

		/// <summary>
		/// Ignores sender and arguments, so any event wired here opens the same address.
		/// </summary>
		public void KPlogoTapped(object sender, EventArgs e)
		{
			Device.OpenUri(new Uri("https://developer.example/"));
		}
		public void DuitsIsolatielogoTapped(object sender, EventArgs e)
		{
			Device.OpenUri(new Uri("http://insulation.example/"));
		}
		public void SunwindlogoTapped(object sender, EventArgs e)
		{
			Device.OpenUri(new Uri("http://www.cycling-event.example/"));
		}
		public void WindparklogoTapped(object sender, EventArgs e)
		{
			Device.OpenUri(new Uri("http://www.windfarm.example/"));
		}
		public void VandervalklogoTapped(object sender, EventArgs e)
		{
			Device.OpenUri(new Uri("https://www.hotel.example/"));
		}
		public void GreenCapitallogoTapped(object sender, EventArgs e)
		{
			Device.OpenUri(new Uri("https://greencity.example/"));
		}
		public void BolletjelogoTapped(object sender, EventArgs e)
		{
			Device.OpenUri(new Uri("https://bakery.example/"));
		}
		public void FietsstadlogoTapped(object sender, EventArgs e)
		{
			// The last handler follows the same pattern.
			Device.OpenUri(new Uri("https://bikecity.example/"));
		}
	}
}
