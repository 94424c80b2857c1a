/*
 * Checks library pieces on the stub host: KPPage's orientation requests each time it appears, its
 * usable size inside padding, DroidOrientation's Init, Get and Set calls, three animations
 * restoring the element, and ImageButton's PressedDown event.
 */
using System.Threading.Tasks;
using Android.Content.PM;
using evletro.Buttons;
using ImageButton = evletro.Buttons.ImageButton;
using evletro.KPPage.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;
using Orientation = evletro.KPPage.Abstractions.InterfaceOrientation;
using DroidOrientation = evletro.KPPage.Droid.InterfaceOrientation;

public class LibrariesTests
{
    /// <summary>
    /// Landscape is requested before the app loads, so a later Portrait can only come from the
    /// page; Forms.Init sets Context on every call but installs the services only the first time.
    /// </summary>
    private static FormsAppCompatActivity Start(Page mainPage)
    {
        return Phone.Run(() =>
        {
            var activity = new FormsAppCompatActivity { RequestedOrientation = ScreenOrientation.Landscape };
            Forms.Init(activity);
            activity.LoadApplication(new Application { MainPage = mainPage });
            return activity;
        });
    }

    [Fact]
    public void KPPageAppliesItsOrientationsEachTimeItAppears()
    {
        var activity = Start(Phone.Run(() => new NavigationPage(new KPPage())));
        Assert.Equal(ScreenOrientation.Portrait, activity.RequestedOrientation);

        KPPage.DefaultInterfaceOrientations = new[] { Orientation.Portrait, Orientation.LandscapeLeft };
        try
        {
            // The pushed page allows portrait and landscape, so nothing is requested; popping
            // shows the root again, which appears anew and requests portrait.
            Phone.Run(() => Application.Current.MainPage.Navigation.PushAsync(new KPPage()));
            Assert.Equal(ScreenOrientation.Unspecified, activity.RequestedOrientation);
            Phone.Run(() => Application.Current.MainPage.Navigation.PopAsync());
            Assert.Equal(ScreenOrientation.Portrait, activity.RequestedOrientation);
        }
        finally
        {
            KPPage.DefaultInterfaceOrientations = new[] { Orientation.Portrait };
        }
    }

    [Fact]
    public void KPPageKeepsUsableSizeInsideItsPadding()
    {
        var page = Phone.Run(() => new KPPage { Padding = new Thickness(10, 20, 10, 30) });
        Start(page);
        // The page asks for portrait when it appears, and the host lays it out after that on 360 x
        // 640: 640 - 20 - 30 = 590 high and 360 - 10 - 10 = 340 wide.
        Assert.Equal(590, Phone.Run(() => page.UsableHeight));
        Assert.Equal(340, Phone.Run(() => page.UsableWidth));
    }

    [Fact]
    public void InterfaceOrientationInitSetsTheActivityAndGetReadsTheDisplay()
    {
        var activity = new FormsAppCompatActivity();
        var orientation = new DroidOrientation();
        Phone.Run(() => Forms.Init(activity));

        DroidOrientation.Init(activity, new[] { Orientation.LandscapeRight });
        Assert.Equal(ScreenOrientation.Landscape, activity.RequestedOrientation);
        // Get reads the display, which has turned to landscape as requested.
        Assert.Equal(Orientation.Landscape, orientation.Get());

        DroidOrientation.Init(activity, new[] { Orientation.AllButUpsideDown });
        Assert.Equal(ScreenOrientation.Unspecified, activity.RequestedOrientation);
        // Allowing all but upside down requests nothing, so the display stays as it was.
        Assert.Equal(Orientation.Landscape, orientation.Get());

        orientation.SetToPortrait();
        Assert.Equal(Orientation.Portrait, orientation.Get());
        orientation.SetToAny();
        Assert.Equal(ScreenOrientation.Unspecified, activity.RequestedOrientation);
    }

    [Fact]
    public void AnimationsEndWithTheElementRestored()
    {
        Phone.Run(() => Forms.Init(new FormsAppCompatActivity()));
        var box = Phone.Run(() => new BoxView { Opacity = 0.8, Scale = 1.5, Rotation = 30 });

        // Each animation is driven by the ticker that Forms.Init installs, which posts its frames
        // to the main loop; the task's result is false and the element ends with the values it had
        // before.
        Assert.False(Phone.Run(() => new FadeAnimation().AnimateAsync(box)));
        Assert.Equal(0.8, box.Opacity, 3);
        Assert.False(Phone.Run(() => new ScaleAnimation().AnimateAsync(box)));
        Assert.Equal(1.5, box.Scale, 3);
        Assert.False(Phone.Run(() => new RotateFadeAnimation().AnimateAsync(box)));
        Assert.Equal(30, box.Rotation, 3);
        Assert.Equal(0.8, box.Opacity, 3);
    }

    [Fact]
    public void ImageButtonRaisesPressedDown()
    {
        var button = new ImageButton();
        var pressed = 0;
        button.PressedDown += (sender, e) => pressed++;

        button.SendPressedDown();

        Assert.Equal(1, pressed);
    }
}
