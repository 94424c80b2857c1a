using System;
using Xamarin.Forms.Platform.Android;

namespace QUATETIA.Droid
{
    /// <summary>
    /// The phone's part: creates the activity and runs the main loop until Ctrl+C.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            var activity = new MainActivity();
            Console.CancelKeyPress += (sender, e) =>
            {
                e.Cancel = true;
                MainLooper.Quit();
            };
            MainLooper.Current.Post(_ => activity.Create(), null);
            MainLooper.Loop();
        }
    }
}
