using System;
using QUATETIA.ViewModels;
using Xamarin.Forms;

namespace QUATETIA
{
    /// <summary>
    /// Today's date as a bindable source; Today changes, with a change notification, when the date
    /// rolls over. One shared instance, reached through Current.
    /// </summary>
    public class CurrentDate : ViewModelBase
    {
        private static volatile CurrentDate _current;

        private static readonly object _lockObject = new object();

        private DateTime _today = DateTime.Today;

        public static CurrentDate Current
        {
            get
            {
                if (_current == null)
                {
                    lock (_lockObject)
                    {
                        if (_current == null)
                            _current = new CurrentDate();
                    }
                }

                return _current;
            }
        }

        /// <summary>
        /// Checks the date once a minute on the main loop, for as long as the app runs.
        /// </summary>
        private CurrentDate()
        {
            Device.StartTimer(TimeSpan.FromMinutes(1), () =>
            {
                this.Today = DateTime.Today;
                return true;
            });
        }

        /// <summary>
        /// The current date, without time of day.
        /// </summary>
        public DateTime Today
        {
            get => this._today;
            private set => this.SetProperty(ref this._today, value, nameof(Today));
        }
    }
}
