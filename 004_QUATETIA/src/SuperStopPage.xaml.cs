/*
 * Shows a SuperStop through a SuperStopPageVM bound as the page's context, and opens the URL
 * carried by a clicked button's CommandParameter with the platform's URI handler.
 */
using System;
using evletro.KPPage.Abstractions;
using QUATETIA.i18n;
using QUATETIA.Model;
using QUATETIA.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QUATETIA
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SuperStopPage : KPPage
    {
        private SuperStopPageVM _viewModel;

        public SuperStopPage(SuperStop superStop)
        {
            // The binding context is set before InitializeComponent, so the XAML bindings find the
            // view model as soon as they are created.
            BindingContext = _viewModel = new SuperStopPageVM(superStop);

            InitializeComponent();
        }

        void OnMoreInfoButtonClicked(object sender, EventArgs e)
        {
            if (sender is Button button)
            {
                // Nothing happens unless the sender is a Button whose CommandParameter is a
                // string.
                if (button.CommandParameter is string url)
                {
                    // A relative or malformed string makes the Uri constructor throw a
                    // UriFormatException.
                    var uri = new System.Uri(url);
                    Device.OpenUri(uri);
                }
            }
        }
    }
}
