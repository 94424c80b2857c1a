using Android.OS;
using KPPage = evletro.KPPage.Abstractions.KPPage;
using evletro.KPPage.Droid;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace QUATETIA.Droid
{
    /// <summary>
    /// The app's Android start, as a head project's MainActivity does it.
    /// </summary>
    public class MainActivity : FormsAppCompatActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            Forms.Init(this, savedInstanceState);
            InterfaceOrientation.Init(this, KPPage.DefaultInterfaceOrientations);
            LoadApplication(new App());
        }
    }
}
