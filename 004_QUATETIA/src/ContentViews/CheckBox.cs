/*
 * A tappable view that shows a ticked or empty box character before its Text. A tap flips
 * IsChecked through a command, and any later change to IsChecked or Text rebuilds the label's
 * text.
 */
using Xamarin.Forms;

namespace QUATETIA.ContentViews
{
    /// <summary>
    /// A box with a text; a tap ticks or unticks it.
    /// </summary>
    public class CheckBox : ContentView
    {
        /// <summary>
        /// Two-way by default, so the state a tap sets is written back to a bound source.
        /// </summary>
        public static readonly BindableProperty IsCheckedProperty = BindableProperty.Create(
            nameof(IsChecked), typeof(bool), typeof(CheckBox), false, BindingMode.TwoWay,
            propertyChanged: (bindable, oldValue, newValue) => ((CheckBox)bindable).UpdateLabel());

        public static readonly BindableProperty TextProperty = BindableProperty.Create(
            nameof(Text), typeof(string), typeof(CheckBox), string.Empty,
            propertyChanged: (bindable, oldValue, newValue) => ((CheckBox)bindable).UpdateLabel());

        private readonly Label _label = new Label();

        public bool IsChecked
        {
            get { return (bool)GetValue(IsCheckedProperty); }
            set { SetValue(IsCheckedProperty, value); }
        }

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public CheckBox()
        {
            Content = _label;
            GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => IsChecked = !IsChecked) });
            // Builds the text once at start, because the property-changed callbacks fire only on
            // later changes, not for the default values.
            UpdateLabel();
        }

        private void UpdateLabel()
        {
            _label.Text = (IsChecked ? "\u2611 " : "\u2610 ") + Text;
        }
    }
}
