using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


using SkiaSharp;
using SkiaSharp.Views.Forms;

using SkiaScene;

using TouchTracking.Forms;
using TouchTracking;

using FFImageLoading.Forms;

using QUATETIA.Pages;

namespace QUATETIA.ContentViews
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class NavBar : ContentView
	{

		// __________________________________________________________________
		// Static ___________________________________________________________

		/// <summary>
		/// Display bool for menu button
		/// </summary>
		public static readonly BindableProperty DisplayMenuButtonProperty = BindableProperty.Create(
			propertyName: "DisplayMenuButton",
			returnType: typeof(bool),
			declaringType: typeof(NavBar),
			defaultValue: false,
			defaultBindingMode: BindingMode.TwoWay);


		/// <summary>
		/// Image source for the nav bar logo
		/// </summary>
		public static readonly BindableProperty LogoProperty = BindableProperty.Create(
			propertyName: "Logo",
			returnType: typeof(string),
			declaringType: typeof(NavBar),
			defaultValue: string.Empty,
			defaultBindingMode: BindingMode.TwoWay);


		/// <summary>
		/// Display bool for the nav bar logo
		/// </summary>
		public static readonly BindableProperty DisplayLogoProperty = BindableProperty.Create(
			propertyName: "DisplayLogo",
			returnType: typeof(bool),
			declaringType: typeof(NavBar),
			defaultValue: false,
			defaultBindingMode: BindingMode.TwoWay);


		/// <summary>
		/// Caption of the nav bar
		/// </summary>
		public static readonly BindableProperty CaptionProperty = BindableProperty.Create(
			propertyName: "Caption",
			returnType: typeof(string),
			declaringType: typeof(NavBar),
			defaultValue: string.Empty,
			defaultBindingMode: BindingMode.TwoWay);


		/// <summary>
		/// Display bool for nav bar Caption
		/// </summary>
		public static readonly BindableProperty DisplayCaptionProperty = BindableProperty.Create(
			propertyName: "DisplayCaption",
			returnType: typeof(bool),
			declaringType: typeof(NavBar),
			defaultValue: true,
			defaultBindingMode: BindingMode.TwoWay);


		/// <summary>
		/// Display bool for the nav bar contact button
		/// </summary>
		public static readonly BindableProperty DisplayContactButtonProperty = BindableProperty.Create(
			propertyName: "DisplayContactButton",
			returnType: typeof(bool),
			declaringType: typeof(NavBar),
			defaultValue: false,
			defaultBindingMode: BindingMode.TwoWay);



		// __________________________________________________________________
		// Public properties ________________________________________________

		/// <summary>
		/// Display bool for menu button
		/// </summary>
		public bool DisplayMenuButton
		{
			// This flag also drives the back button, which shows exactly when it is false, so the
			// first column always holds one of the two buttons.
			get { return (bool)this.GetValue(DisplayMenuButtonProperty); }
			set { this.SetValue(DisplayMenuButtonProperty, value); }
		}


		/// <summary>
		/// Image source for the nav bar logo
		/// </summary>
		public string Logo
		{
			get { return (string)this.GetValue(LogoProperty); }
			set { this.SetValue(LogoProperty, value); }
		}


		/// <summary>
		/// Display bool for the nav bar logo
		/// </summary>
		public bool DisplayLogo
		{
			// The logo and caption share the middle column; both flags may be true at once, and
			// then the two are drawn on top of each other.
			get { return (bool)this.GetValue(DisplayLogoProperty); }
			set { this.SetValue(DisplayLogoProperty, value); }
		}


		/// <summary>
		/// Caption that goes in navbar
		/// </summary>
		public string Caption
		{
			get { return (string)this.GetValue(CaptionProperty); }
			set { this.SetValue(CaptionProperty, value); }
		}


		/// <summary>
		/// Display bool for nav bar Caption
		/// </summary>
		public bool DisplayCaption
		{
			// Defaults to true, unlike the other display flags, so a bar with no settings shows
			// only the caption and the back button.
			get { return (bool)this.GetValue(DisplayCaptionProperty); }
			set { this.SetValue(DisplayCaptionProperty, value); }
		}


		/// <summary>
		/// Display bool for the nav bar contact button
		/// </summary>
		public bool DisplayContactButton
		{
			get { return (bool)this.GetValue(DisplayContactButtonProperty); }
			set { this.SetValue(DisplayContactButtonProperty, value); }
		}


		/// <summary>
		/// Bindings in the XAML refer to this view by the name _this, so they resolve only after
		/// InitializeComponent has run.
		/// </summary>
		public NavBar()
        {
            InitializeComponent();
        }


		/// <summary>
		/// Event handler for Menu button clicked event
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="eventArgs"></param>
		private async void OnMenuButtonClicked(object sender, EventArgs eventArgs)
		{
			// Each click builds a new page and pushes it onto this view's navigation stack with
			// animation turned off.
			await Navigation.PushAsync(new MenuPage(), false);
		}


		/// <summary>
		/// Event handler for the Back button clicked event
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="eventArgs"></param>
		private async void OnBackButtonClicked(object sender, EventArgs eventArgs)
		{
			// PopAsync hands back the page it removed; a null result fails the pattern test, so
			// OnPageClosed runs only on a page that was actually popped and implements
			// IPageClosed.
			if (await Navigation.PopAsync(false) is IPageClosed pageClosing)
				pageClosing.OnPageClosed();
		}


		/// <summary>
		/// Event handler for Contact button clicked event
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="eventArgs"></param>
		private async void OnContactButtonClicked(object sender, EventArgs eventArgs)
		{
			await Navigation.PushAsync(new EmergencyCallPage(), false);
		}

	}
}
