using System;
using System.Collections;
using System.Collections.Specialized;
using System.Linq;
using Xamarin.Forms;

namespace QUATETIA
{
    /// <summary>
    /// A label that shows the Title of one message of ItemsSource at a time, and empty text when
    /// there is none. While the change timer runs, it moves to the next message every few seconds.
    /// </summary>
    public class MessagesViewer : Label
    {
        /// <summary>
        /// Seconds each message stays before the next one is shown.
        /// </summary>
        private const int ChangeIntervalSeconds = 5;

        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(
            nameof(ItemsSource), typeof(IEnumerable), typeof(MessagesViewer), null,
            propertyChanged: OnItemsSourceChanged);

        /// <summary>
        /// The messages (VmMessage items); an INotifyCollectionChanged source is followed as it
        /// changes.
        /// </summary>
        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        private int _index;

        /// <summary>
        /// Counts timer starts; a timer callback whose number is no longer current stops itself, so
        /// a stop followed by a quick start never leaves two timers running.
        /// </summary>
        private int _timerGeneration;

        private bool _timerRunning;

        /// <summary>
        /// Starts moving to the next message every few seconds; does nothing when already running.
        /// </summary>
        public void StartChangeTimer()
        {
            if (_timerRunning)
                return;

            _timerRunning = true;
            int generation = ++_timerGeneration;
            Device.StartTimer(TimeSpan.FromSeconds(ChangeIntervalSeconds), () =>
            {
                if (!_timerRunning || generation != _timerGeneration)
                    return false;

                _index++;
                ShowCurrent();
                return true;
            });
        }

        /// <summary>
        /// Stops the rotation; the message shown stays.
        /// </summary>
        public void StopChangeTimer()
        {
            _timerRunning = false;
        }

        private static void OnItemsSourceChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var viewer = (MessagesViewer)bindable;

            if (oldValue is INotifyCollectionChanged oldCollection)
                oldCollection.CollectionChanged -= viewer.OnCollectionChanged;
            if (newValue is INotifyCollectionChanged newCollection)
                newCollection.CollectionChanged += viewer.OnCollectionChanged;

            viewer._index = 0;
            viewer.Refresh();
        }

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Refresh();
        }

        /// <summary>
        /// Messages may change off the main thread; the text is always set on it.
        /// </summary>
        private void Refresh()
        {
            if (Device.IsInvokeRequired)
                Device.BeginInvokeOnMainThread(ShowCurrent);
            else
                ShowCurrent();
        }

        /// <summary>
        /// Shows the message at the current index, wrapping round to the first after the last.
        /// </summary>
        private void ShowCurrent()
        {
            var messages = ItemsSource?.OfType<VmMessage>().ToList();

            if (messages == null || messages.Count == 0)
            {
                _index = 0;
                Text = string.Empty;
                return;
            }

            _index %= messages.Count;
            Text = messages[_index].Title;
        }
    }
}
