using System;
using QUATETIA.ViewModels;
using Xamarin.Forms.Xaml;

namespace QUATETIA
{
    /// <summary>
    /// The ABC info page: one entry for each text of the loaded ABC info library.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AbcPage : evletro.KPPage.Abstractions.KPPage
    {
        public AbcPage()
        {
            try
            {
                // Info throws until AbcInfoVM.Init has loaded the library; the page then stays
                // empty below its nav bar.
                BindingContext = AbcInfoVM.Current.Info;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }

            InitializeComponent();
        }
    }
}
