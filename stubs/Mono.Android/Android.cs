// Stand-in for Mono.Android, the Android API as .NET sees it: only the members that
// evletro.KPPage.Droid and the start program call. There is no device here, so one simulated
// display stands for the phone's screen; its rotation follows the orientation that the running
// activity requests, as a phone that obeys the activity does.
using System;

namespace Java.Lang
{
    /// <summary>
    /// Base of every Java-side object.
    /// </summary>
    public class Object
    {
    }
}

namespace Android.Runtime
{
    /// <summary>
    /// JavaCast of Mono.Android: here every object is already of its .NET type.
    /// </summary>
    public static class Extensions
    {
        /// <summary>
        /// Returns the object as TResult; throws InvalidCastException when it is not one.
        /// </summary>
        public static TResult JavaCast<TResult>(this Java.Lang.Object instance) where TResult : class
        {
            return (TResult)(object)instance;
        }
    }
}

namespace Android.OS
{
    /// <summary>
    /// Saved state handed to OnCreate; nothing is saved here.
    /// </summary>
    public class Bundle : Java.Lang.Object
    {
    }
}

namespace Android.Content.PM
{
    /// <summary>
    /// The orientations an activity can request, with Android's values.
    /// </summary>
    public enum ScreenOrientation
    {
        Unspecified = -1,
        Landscape = 0,
        Portrait = 1
    }
}

namespace Android.Content
{
    /// <summary>
    /// Access to the system services.
    /// </summary>
    public class Context : Java.Lang.Object
    {
        public const string WindowService = "window";

        /// <summary>
        /// The window manager for WindowService, else null.
        /// </summary>
        public virtual Java.Lang.Object GetSystemService(string name)
        {
            return name == WindowService ? Android.Views.WindowManager.Instance : null;
        }
    }
}

namespace Android.App
{
    /// <summary>
    /// The application; Context is its context.
    /// </summary>
    public class Application : Android.Content.Context
    {
        public static Android.Content.Context Context { get; } = new Application();
    }

    /// <summary>
    /// A screen of the app. The display rotates to the orientation it requests.
    /// </summary>
    public class Activity : Android.Content.Context
    {
        private Android.Content.PM.ScreenOrientation _requestedOrientation = Android.Content.PM.ScreenOrientation.Unspecified;

        public Android.Content.PM.ScreenOrientation RequestedOrientation
        {
            get { return _requestedOrientation; }
            set
            {
                _requestedOrientation = value;
                if (value == Android.Content.PM.ScreenOrientation.Portrait)
                    Android.Views.WindowManager.Instance.DefaultDisplay.Rotation = Android.Views.SurfaceOrientation.Rotation0;
                else if (value == Android.Content.PM.ScreenOrientation.Landscape)
                    Android.Views.WindowManager.Instance.DefaultDisplay.Rotation = Android.Views.SurfaceOrientation.Rotation90;
            }
        }

        /// <summary>
        /// Called by the system when the activity starts.
        /// </summary>
        protected virtual void OnCreate(Android.OS.Bundle savedInstanceState)
        {
        }

        /// <summary>
        /// What the system does to start the activity: calls OnCreate.
        /// </summary>
        public void Create(Android.OS.Bundle savedInstanceState = null)
        {
            OnCreate(savedInstanceState);
        }
    }
}

namespace Android.Views
{
    /// <summary>
    /// Rotation of the display from its natural orientation.
    /// </summary>
    public enum SurfaceOrientation
    {
        Rotation0 = 0,
        Rotation90 = 1,
        Rotation270 = 3
    }

    /// <summary>
    /// Flags for the system bars.
    /// </summary>
    [Flags]
    public enum SystemUiFlags
    {
        Visible = 0
    }

    /// <summary>
    /// The phone's screen.
    /// </summary>
    public class Display : Java.Lang.Object
    {
        public SurfaceOrientation Rotation { get; set; }
    }

    public interface IWindowManager
    {
        Display DefaultDisplay { get; }
    }

    /// <summary>
    /// The one window manager of the device.
    /// </summary>
    public class WindowManager : Java.Lang.Object, IWindowManager
    {
        public static WindowManager Instance { get; } = new WindowManager();

        public Display DefaultDisplay { get; } = new Display();
    }
}

namespace Android
{
    /// <summary>
    /// Android's own resource ids.
    /// </summary>
    public sealed class Resource
    {
        public sealed class Attribute
        {
        }
    }
}
