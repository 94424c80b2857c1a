/*
 * A Xamarin.Forms content page base that manages safe-area handling, navigation bar visibility,
 * supported orientations and the space left after padding. On iOS with UsesSafeArea true, the
 * constructor either turns on the platform safe-area setting, when the IInterfaceOrientation
 * service reports it can, or instead adds top padding on every size change. Padding, height and
 * width changes recompute UsableHeight and UsableWidth. Each time the page appears, its supported
 * orientations are collapsed to portrait, landscape or any and sent to the platform service
 * resolved through DependencyService.
 */
using System;
using System.Runtime.CompilerServices;

using Xamarin.Forms;

namespace evletro.KPPage.Abstractions
{
    public class KPPage : ContentPage
    {
        public bool UsesSafeArea
        {
            get { return (bool)GetValue(UsesSafeAreaProperty); }
            set { SetValue(UsesSafeAreaProperty, value); }
        }

        public static InterfaceOrientation[] DefaultInterfaceOrientations
        {
            get { return _defaultSio; }
            set { _defaultSio = value; }
        }

        public InterfaceOrientation[] SupportedInterfaceOrientations
        {
            get { return _sio; }
            protected set { _sio = value; }
        }

        public static bool HasNavigationBarDefault
        {
            get { return _hasNavigationBarDefault; }
            set { _hasNavigationBarDefault = value; }
        }

        public bool HasNavigationBar
        {
            get { return _hasNavigationBar; }
            set { _hasNavigationBar = value; }
        }

        public double UsableHeight
        {
            get { return (double) GetValue(UsableHeightProperty); }
            set { SetValue(UsableHeightProperty, value); }
        }

        public double UsableWidth
        {
            get { return (double) GetValue(UsableWidthProperty); }
            set { SetValue(UsableWidthProperty, value); }
        }


        public static BindableProperty UsesSafeAreaProperty = BindableProperty.Create(
            nameof(UsesSafeArea),
            typeof(bool),
            typeof(KPPage),
            true);
        /// <summary>
        /// Shared by every page; it is read only when a page instance is created.
        /// </summary>
        private static InterfaceOrientation[] _defaultSio = new[] {InterfaceOrientation.Portrait};

        /// <summary>
        /// Takes the same array instance held in the static default when the page is built, so
        /// changing DefaultInterfaceOrientations afterwards affects only pages created later.
        /// </summary>
        private InterfaceOrientation[] _sio = DefaultInterfaceOrientations;
        private static bool _hasNavigationBarDefault = false;

        /// <summary>
        /// Copied once per instance, so changing HasNavigationBarDefault affects only pages created
        /// afterwards.
        /// </summary>
        private bool _hasNavigationBar = _hasNavigationBarDefault;

        public static BindableProperty UsableHeightProperty = BindableProperty.Create(
            nameof(UsableHeight),
            typeof(Double),
            typeof(KPPage),
            0.0);

        public static BindableProperty UsableWidthProperty = BindableProperty.Create(
            nameof(UsableWidth),
            typeof(Double),
            typeof(KPPage),
            0.0);

        public KPPage()
        {
            // Applied only here; setting HasNavigationBar after construction does not call
            // SetHasNavigationBar again.
            NavigationPage.SetHasNavigationBar(this, HasNavigationBar);

            // UsesSafeArea still holds its bindable default of true here, because a derived
            // constructor body runs only after this one returns.
            if (UsesSafeArea && Device.RuntimePlatform == Device.iOS)
            {
                if (DependencyService.Get<IInterfaceOrientation>().CanSetUseSafeArea())
                {
                    Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(On<Xamarin.Forms.PlatformConfiguration.iOS>(), true);
                    // Returning skips the SizeChanged subscription, so the manual top padding is
                    // never applied when the platform handles the safe area.
                    return;
                }

                SizeChanged += OnSizeChanged;
            }

        }

        /// <summary>
        /// Example: an iOS phone with Width 640 and Height 360 gets 0 top padding; the same phone
        /// in portrait, or any tablet, gets 20. Off iOS the top padding is 0.
        /// </summary>
        private void OnSizeChanged(object sender, EventArgs e)
        {
            var padding = 0;
            if ((Device.RuntimePlatform == Device.iOS) && (Width > Height) &&
                (Device.Idiom != TargetIdiom.Tablet))
            {
                padding = 0;
            }
            else
            {
                padding = 20;
            }

            Padding = new Thickness(0, Device.RuntimePlatform == Device.iOS ? padding : 0, 0, 0);
        }

        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            // Example: Height 640 with Padding top 20 and bottom 0 gives UsableHeight 620.
            if ((propertyName == Page.PaddingProperty.PropertyName) ||
                (propertyName == HeightProperty.PropertyName) ||
                (propertyName == WidthProperty.PropertyName))
            {
                UsableHeight = Height - (Padding.Top + Padding.Bottom);
                UsableWidth = Width - (Padding.Left + Padding.Right);
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            SetToSupportedOrientation();
        }


        /// <summary>
        /// Specific orientations are widened: {LandscapeLeft} calls SetToLandscape, {Portrait,
        /// LandscapeRight} calls SetToAny. An empty array, or one holding only Undefined, leaves
        /// the device orientation unchanged; a null array makes the foreach throw.
        /// </summary>
        private void SetToSupportedOrientation()
        {
            bool hasPortrait = false;
            bool hasLandscape = false;
            foreach (var interfaceOrientation in SupportedInterfaceOrientations)
            {
                switch (interfaceOrientation)
                {
                    case InterfaceOrientation.All:
                    case InterfaceOrientation.AllButUpsideDown:
                        hasPortrait = true;
                        hasLandscape = true;
                        break;

                    case InterfaceOrientation.Landscape:
                    case InterfaceOrientation.LandscapeLeft:
                    case InterfaceOrientation.LandscapeRight:
                        hasLandscape = true;
                        break;

                    case InterfaceOrientation.Portrait:
                    case InterfaceOrientation.PortraitUpsideDown:
                        hasPortrait = true;
                        break;
                }
            }

            if (hasPortrait && hasLandscape)
                SetToAny();
            else if (hasPortrait)
                SetToPortrait();
            else if (hasLandscape)
                SetToLandscape();
        }


        /// <summary>
        /// Each helper resolves the service through DependencyService on every call rather than
        /// caching it.
        /// </summary>
        private void SetToLandscape()
        {
            DependencyService.Get<IInterfaceOrientation>().SetToLandscape();
        }

        private void SetToPortrait()
        {
            DependencyService.Get<IInterfaceOrientation>().SetToPortrait();
        }
        private void SetToAny()
        {
            DependencyService.Get<IInterfaceOrientation>().SetToAny();
        }

        private InterfaceOrientation GetOrientation()
        {
            return DependencyService.Get<IInterfaceOrientation>().Get();
        }
    }
}
