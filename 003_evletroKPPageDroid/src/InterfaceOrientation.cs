using System;
using Android.Content.PM;
using Android.Runtime;
using evletro.KPPage.Abstractions;
using Xamarin.Forms;
using Orientation = evletro.KPPage.Abstractions.InterfaceOrientation;
using attr = Android.Resource.Attribute;
using ctx = Android.App.Application;
using sysUi = Android.Views.SystemUiFlags;
using Android.Views;

[assembly: Dependency(typeof(evletro.KPPage.Droid.InterfaceOrientation))]

namespace evletro.KPPage.Droid
{
    /// <summary>
    /// Current Device Orientation info
    /// </summary>
    public class InterfaceOrientation : IInterfaceOrientation
    {
        /// <summary>
        /// Initiate the Device Interface Orientation.
        /// </summary>
        /// <param name = "context" > provide a MainActivity f.i.</param>
        /// <param name = "defaultOrientations" > Provide a set of default rotations to use</param>
        public static void Init(Android.Content.Context context,
            Orientation[] defaultOrientations = null)
        {
            // Fill in the "RequestedOrientation" property of the activity
            // based on the given default orientations.
            // Note: if this does not work out as expected, the screen
            // orientation can be changed programaticaly any time in the
            // lifetime of the app at any point in the code.

            // if default orientations are given use them
            if (defaultOrientations == null)
            {
                return;
            }
            bool validForPortraitOrientations = false, validForLandscapeOrientations = false;

            foreach (var orientation in defaultOrientations)
            {
                switch (orientation)
                {
                    case Orientation.Portrait:
                    // Upside-down portrait only counts as portrait here; the activity is never
                    // locked to that exact rotation.
                    case Orientation.PortraitUpsideDown:
                        validForPortraitOrientations = true;
                        break;

                    case Orientation.Landscape:
                    // Left and right are folded into plain Landscape, which fixes one rotation and
                    // does not follow the sensor.
                    case Orientation.LandscapeLeft:
                    case Orientation.LandscapeRight:
                        validForLandscapeOrientations = true;
                        break;

                    case Orientation.All:
                    case Orientation.AllButUpsideDown:
                        // All and AllButUpsideDown allow both groups, so a single entry of either
                        // frees rotation.
                        validForPortraitOrientations =
                            validForLandscapeOrientations = true;
                        break;
                }
            }
            // The cast throws if the context is not an Activity, so Init must get one.
            var activity = ((Android.App.Activity)context);

            // When both groups are allowed, Unspecified leaves rotation to the system instead of
            // locking it. If the array is empty or holds no recognised value, both flags stay
            // false and RequestedOrientation is left as it was.
            if (validForPortraitOrientations && validForLandscapeOrientations)
            {
                activity.RequestedOrientation = ScreenOrientation.Unspecified;
            }
            else
            if (validForPortraitOrientations)
            {
                activity.RequestedOrientation = ScreenOrientation.Portrait;
            }
            else
            if (validForLandscapeOrientations)
            {
                activity.RequestedOrientation = ScreenOrientation.Landscape;
            }
        }

        /// <summary>
        /// Static, so every instance shares one array. It starts with one element holding the
        /// enum's default value, and Init never fills it.
        /// </summary>
        private static Orientation[] DefaultAppOrientations
            = new Orientation[1];

        public Orientation[] DefaultAppInterfaceOrientations {
            get => DefaultAppOrientations;
            set => DefaultAppOrientations = value;
        }

        public Orientation Get()
        {
            var windowManager = ctx.Context.GetSystemService(Android.Content.Context.WindowService)
                                .JavaCast<IWindowManager>();
            // Only the 90 and 270 rotations count as landscape; 0, 180 and any other value fall to
            // Portrait, so an upside-down portrait screen also reports Portrait.
            switch (windowManager.DefaultDisplay.Rotation)
            {
                case SurfaceOrientation.Rotation90:
                case SurfaceOrientation.Rotation270:
                    return Orientation.Landscape;
                default:
                    return Orientation.Portrait;
            }
        }

        public void SetToAny()
        {
            // Relies on Forms.Context being the running Activity; the cast throws otherwise.
            var activity = ((Android.App.Activity)Forms.Context);
            activity.RequestedOrientation = ScreenOrientation.Unspecified;
        }

        public void SetToLandscape()
        {
            var activity = ((Android.App.Activity)Forms.Context);
            activity.RequestedOrientation = ScreenOrientation.Landscape;
        }

        public void SetToLandscapeLeft()
        {
            // Only portrait, landscape and unrestricted modes can be set; the exact-rotation
            // setters throw.
            throw new NotImplementedException();
        }

        public void SetToLandscapeRight()
        {
            throw new NotImplementedException();
        }

        public void SetToPortrait()
        {
            var activity = ((Android.App.Activity)Forms.Context);
            activity.RequestedOrientation = ScreenOrientation.Portrait;
        }

        public void SetToPortraitUpsideDown()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Always false on this platform.
        /// </summary>
        public bool CanSetUseSafeArea() => false;
    }
}
