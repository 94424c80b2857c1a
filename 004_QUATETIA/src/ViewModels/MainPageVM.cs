/*
 * Loads the days library and the super stops library synchronously in the constructor from the
 * versioned files folder. It marks the shared Loading state busy while it runs and shows any
 * failure to the user in an alert.
 */
using QUATETIA.Model;
using System;
using Xamarin.Forms;

namespace QUATETIA.ViewModels
{
    public class MainPageVM : ViewModelBase
    {
        private DaysLibrary? _daysLibrary;

        private SuperStopsLibrary? _superStopsLibrary;

        public DaysLibrary? DaysLibrary
        {
            get => this._daysLibrary;
            set => this.SetProperty(ref _daysLibrary, value, nameof(DaysLibrary));
        }

        public SuperStopsLibrary? SuperStopsLibrary
        {
            get => this._superStopsLibrary;
            set => this.SetProperty(ref this._superStopsLibrary, value, nameof(SuperStopsLibrary));
        }

        public MainPageVM()
        {
            try
            {
                Loading.Current.IsBusy = true;

                this.DaysLibrary = ReadXmlObject.FromLocalFileSystem<DaysLibrary>(VersionedFilesVM.Current.LocalPath("data/quatetia.xml"));

                // Not reached if the days file fails, so SuperStopsLibrary then stays null.
                this.SuperStopsLibrary = ReadXmlObject.FromLocalFileSystem<SuperStopsLibrary>(VersionedFilesVM.Current.LocalPath("data/superstops.xml"));
            }
            catch (Exception ex)
            {
                ReportException(ex);
            }
            finally
            {
                Loading.Current.IsBusy = false;
            }
        }

        private void ReportException(Exception e)
        {
            // Posted to the main thread because DisplayAlert touches the UI; the constructor does
            // not wait for the alert to close.
            Device.BeginInvokeOnMainThread(async () =>
            {
                await Application.Current.MainPage.DisplayAlert(QUATETIA.i18n.AppResources.ErrorTitle, e.Message, QUATETIA.i18n.AppResources.OK);
            });
        }
    }
}
