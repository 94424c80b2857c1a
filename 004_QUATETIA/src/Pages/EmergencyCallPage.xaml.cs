using System;
using evletro.KPPage.Abstractions;
using QUATETIA.Constants;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QUATETIA.Pages
{
    /// <summary>
    /// Shows the emergency number, with a button that calls it.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EmergencyCallPage : KPPage
    {
        public EmergencyCallPage()
        {
            InitializeComponent();
        }

        private void OnCallButtonClicked(object sender, EventArgs e)
        {
            // The number is stored with spaces, which a tel: URI leaves out.
            Device.OpenUri(new Uri("tel:" + Contact.EmergencyNumber.Replace(" ", "")));
        }
    }
}
