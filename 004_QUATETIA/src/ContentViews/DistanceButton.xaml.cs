/*
 * A toggle-style button whose box background and label text colour switch between an "active" and
 * an "inactive" pair according to IsActive. Each bindable property change is routed through
 * OnPropertyChanged, which calls UpdateVisuals with flags saying which of the two elements needs
 * restyling. A tap is re-raised to subscribers as Clicked.
 */
using System;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QUATETIA.ContentViews
{
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class DistanceButton : ContentView
  {
    /// <summary>
    /// Every property defaults to its type's default, so an unset control is inactive and uses
    /// default(Color) for both the box and the text.
    /// </summary>
    public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(DistanceButton), default(string));
    public static readonly BindableProperty InactiveColorProperty
            = BindableProperty.Create(nameof(InactiveColor), typeof(Color), typeof(DistanceButton), default(Color));
    public static readonly BindableProperty ActiveColorProperty
            = BindableProperty.Create(nameof(ActiveColor), typeof(Color), typeof(DistanceButton), default(Color));
    public static readonly BindableProperty IsActiveProperty
            = BindableProperty.Create(nameof(IsActive), typeof(bool), typeof(DistanceButton), default(bool));
    public static readonly BindableProperty ActiveTextColorProperty
            = BindableProperty.Create(nameof(ActiveTextColor), typeof(Color), typeof(DistanceButton), default(Color));
    public static readonly BindableProperty InactiveTextColorProperty
            = BindableProperty.Create(nameof(InactiveTextColor), typeof(Color), typeof(DistanceButton), default(Color));

    public string Text { set { SetValue(TextProperty, value); } get { return (string)GetValue(TextProperty); } }
    public Color InactiveColor { set { SetValue(InactiveColorProperty, value); } get { return (Color)GetValue(InactiveColorProperty); } }
    public Color ActiveColor { set { SetValue(ActiveColorProperty, value); } get { return (Color)GetValue(ActiveColorProperty); } }
    public bool IsActive { set { SetValue(IsActiveProperty, value); } get { return (bool)GetValue(IsActiveProperty); } }
    public Color ActiveTextColor { set { SetValue(ActiveTextColorProperty, value); } get { return (Color)GetValue(ActiveTextColorProperty); } }
    public Color InactiveTextColor { set { SetValue(InactiveTextColorProperty, value); } get { return (Color)GetValue(InactiveTextColorProperty); } }




    public DistanceButton()
    {
      InitializeComponent();

      // The handler is attached after InitializeComponent. The following call then paints the
      // current values, because no change event has fired for them yet.
      PropertyChanged += OnPropertyChanged;

      UpdateVisuals(true, true);
    }

    /// <summary>
    /// Matching uses literal property-name strings, so renaming a property means updating these
    /// comparisons. Text changes match no branch and cause no restyle.
    /// </summary>
    void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (e.PropertyName == "ActiveTextColor" || e.PropertyName == "InactiveTextColor")
      {
        UpdateVisuals(true, false);
        return;
      }

      if (e.PropertyName == "ActiveColor" || e.PropertyName == "InactiveColor")
      {
        UpdateVisuals(false, true);
        return;
      }

      if (e.PropertyName == "IsActive")
      {
        // Toggling IsActive swaps which colour pair applies, so both elements are refreshed.
        UpdateVisuals(true, true);
        return;
      }
    }

    /// <summary>
    /// The flags limit the work to one element. For example, changing only ActiveTextColor repaints
    /// the label and leaves the box as it is.
    /// </summary>
    void UpdateVisuals(bool updateTextColor, bool updateButtonColor)
    {
      if (updateButtonColor)
      {
        colorBoxView.BackgroundColor = IsActive ? ActiveColor : InactiveColor;
      }

      if (updateTextColor)
      {
        label.TextColor = IsActive ? ActiveTextColor : InactiveTextColor;
      }
    }

    public event EventHandler Clicked;
    void OnButtonTapped(object sender, EventArgs args)
    {
      // The sender passed on is this control, and nothing happens when Clicked has no subscribers.
      Clicked?.Invoke(this, args);
    }
  }
}
