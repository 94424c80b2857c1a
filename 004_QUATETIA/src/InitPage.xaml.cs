/*
 * Runs startup work the first time this page appears, then swaps the app's root page. First-run
 * file setup and the update check run inside a try that only logs failures; the file refresh, info
 * load and page choice follow regardless.
 */
using System;
using System.Threading.Tasks;
using evletro.KPPage.Abstractions;
using QUATETIA.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QUATETIA
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InitPage : KPPage
    {
        /// <summary>
        /// Set only after Init completes, so later OnAppearing calls skip it.
        /// </summary>
        private bool _isInitialized;

        public InitPage()
        {
            InitializeComponent();
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            if (!_isInitialized)
            {
                await Init();
                _isInitialized = true;
            }
        }

        private async Task Init()
        {
            try
            {
                //Initialize versioned files, if not done before
                if (!Preferences.Get("VersionedFilesSuccessfullyInitializedKey", false))
                {
                    // Skipped once the preference is true, but nothing here sets it.
                    await VersionedFilesVM.Current.Init();
                    await VersionedFilesVM.Current.UpdateFilesFromServer();
                }
                await MessagesService.Current.CheckForUpdates();
            }
            catch (Exception e)
            {
                Console.WriteLine($"Exception caught in InitPage.Init(): {e}");
            }

            // Runs on every start, outside the try above.
            await VersionedFilesVM.Current.UpdateFilesFromServer();

            await AbcInfoVM.Current.Init();

            await ShowDefaultPages();
        }

        public static async Task ShowDefaultPages()
        {
            if (!Preferences.Get("DidAskUserMapsConsentKey", false))
            {
                // Until consent is recorded, this page replaces the whole root and no navigation
                // stack exists.
                Application.Current.MainPage = new GoogleMapsConsentPage();
            }
            else
            {
                // The NavigationPage wrapper gives the PushAsync below a stack to push onto.
                Application.Current.MainPage = new NavigationPage(new MainPage());

                if (!Preferences.Get("AboutPageShowNoMoreKey", false))
                {
                    await Application.Current.MainPage.Navigation.PushAsync(new AboutPage(), false);
                }
            }
        }
    }
}
