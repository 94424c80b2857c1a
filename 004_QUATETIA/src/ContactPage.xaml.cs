/*
 * Shows a page with localized contact text and a handler that opens a fixed web address.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using QUATETIA.i18n;
namespace QUATETIA {

	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ContactPage : evletro.KPPage.Abstractions.KPPage {

		public ContactPage () {

			// Required
			InitializeComponent();

			// Localize
			_contactInfo.Text = AppResources.ContactInfo;
		}

		/// <summary>
		/// Ignores sender and arguments, so each call opens the same address.
		/// </summary>
		public void LinkTapped (object sender, EventArgs e){
			Device.OpenUri (new Uri ("http://www.foundation.example/"));
		}
	}


}
