using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QUATETIA.ContentViews
{
    /// <summary>
    /// One event day on the main page: the word for day, the day's number and its date. A tap
    /// raises DayClicked with the day number.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DayButton : ContentView
    {
        public static readonly BindableProperty DayProperty =
            BindableProperty.Create(nameof(Day), typeof(string), typeof(DayButton), default(string));

        public static readonly BindableProperty DateProperty =
            BindableProperty.Create(nameof(Date), typeof(string), typeof(DayButton), default(string));

        public static readonly BindableProperty DayNumberProperty =
            BindableProperty.Create(nameof(DayNumber), typeof(int), typeof(DayButton), 0);

        public static readonly BindableProperty TextColorProperty =
            BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(DayButton), Color.Default);

        /// <summary>
        /// The word shown above the number, e.g. "Day".
        /// </summary>
        public string Day
        {
            get { return (string)GetValue(DayProperty); }
            set { SetValue(DayProperty, value); }
        }

        /// <summary>
        /// The date shown below the number.
        /// </summary>
        public string Date
        {
            get { return (string)GetValue(DateProperty); }
            set { SetValue(DateProperty, value); }
        }

        /// <summary>
        /// The 1-based event day; also the argument of DayClicked.
        /// </summary>
        public int DayNumber
        {
            get { return (int)GetValue(DayNumberProperty); }
            set { SetValue(DayNumberProperty, value); }
        }

        /// <summary>
        /// Colour of all three texts.
        /// </summary>
        public Color TextColor
        {
            get { return (Color)GetValue(TextColorProperty); }
            set { SetValue(TextColorProperty, value); }
        }

        /// <summary>
        /// Raised on a tap, with this button as sender and its DayNumber.
        /// </summary>
        public event EventHandler<int> DayClicked;

        public DayButton()
        {
            InitializeComponent();
        }

        void OnTapped(object sender, EventArgs e)
        {
            DayClicked?.Invoke(this, DayNumber);
        }
    }
}
