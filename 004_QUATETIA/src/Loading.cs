/*
 * Holds one busy flag in a single shared instance, made on first use of Current. Changes go
 * through SetProperty, so bound views are notified.
 */
using QUATETIA.ViewModels;

namespace QUATETIA
{
    /// <summary>
    /// Whether the app is busy loading; the main page shows its activity indicator meanwhile.
    /// </summary>
    public class Loading : ViewModelBase
    {
        private static volatile Loading _current;

        private static readonly object _lockObject = new object();

        private bool _isBusy;

        private Loading() { }

        public static Loading Current
        {
            get
            {
                // Double-checked locking: the second test inside the lock keeps two threads from
                // each making an instance.
                if (_current == null)
                {
                    lock (_lockObject)
                    {
                        if (_current == null)
                            _current = new Loading();
                    }
                }

                return _current;
            }
        }

        public bool IsBusy
        {
            get => this._isBusy;
            set => this.SetProperty(ref _isBusy, value, nameof(IsBusy));
        }
    }
}
