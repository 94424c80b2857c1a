using Microsoft.AppCenter;
using Microsoft.AppCenter.Crashes;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QUATETIA
{
    /// <summary>
    /// The app: its shared resources, and the InitPage as its first page.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class App : Application
    {
        public App()
        {
            InitializeComponent();

            MainPage = new InitPage();
        }

        protected override void OnStart()
        {
            AppCenter.Start(Constants.AppCenter.keys, typeof(Crashes));
        }
    }
}
