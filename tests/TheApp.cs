using System;
using System.IO;
using System.Linq;
using System.Reflection;
using QUATETIA.Droid;
using Xamarin.Forms;

/// <summary>
/// Starts the app as the phone does, through the example's MainActivity, and works its views
/// as a finger would.
/// </summary>
public static class TheApp
{
    public static readonly string StubServer = Path.Combine(AppContext.BaseDirectory, "../../../../stubs/server");

    /// <summary>
    /// Starts the app; when fresh, in a new process (the app's singletons begin anew), on an empty
    /// data folder, with the server serving stubs/server/ as changed by serve.
    /// </summary>
    public static MainActivity Start(bool fresh = true, Action<string> serve = null)
    {
        if (fresh)
        {
            foreach (var directory in new[] { Phone.DataDirectory, Phone.ServerDirectory })
                if (Directory.Exists(directory))
                    Directory.Delete(directory, true);
            foreach (var file in Directory.GetFiles(StubServer, "*", SearchOption.AllDirectories))
            {
                var copy = Path.Combine(Phone.ServerDirectory, Path.GetRelativePath(StubServer, file));
                Directory.CreateDirectory(Path.GetDirectoryName(copy));
                File.Copy(file, copy);
            }
            serve?.Invoke(Phone.ServerDirectory);
            foreach (var type in typeof(QUATETIA.App).Assembly.GetTypes())
                type.GetField("_current", BindingFlags.NonPublic | BindingFlags.Static)?.SetValue(null, null);
        }

        lock (Phone.Lines)
            Phone.Lines.Clear();
        return Phone.Run(() =>
        {
            var activity = new MainActivity();
            activity.Create();
            return activity;
        });
    }

    /// <summary>
    /// A fresh start through the consent page (maps allowed or not) and the About page to the
    /// main page.
    /// </summary>
    public static QUATETIA.MainPage OpenMainPage(bool allowMaps = true, Action<string> serve = null)
    {
        Start(serve: serve);
        var consent = WaitFor<QUATETIA.GoogleMapsConsentPage>();
        Phone.Run(() => Find<Switch>(consent).IsToggled = allowMaps);
        Click(Find<Button>(consent));
        Click(Find<Button>(WaitFor<QUATETIA.AboutPage>()));
        return WaitFor<QUATETIA.MainPage>();
    }

    /// <summary>
    /// Opens the day's page from the main page.
    /// </summary>
    public static QUATETIA.DayXPage OpenDay(int day, bool allowMaps = true, Action<string> serve = null)
    {
        var main = OpenMainPage(allowMaps, serve);
        Tap(Find<QUATETIA.ContentViews.DayButton>(main, button => button.DayNumber == day));
        return WaitFor<QUATETIA.DayXPage>();
    }

    /// <summary>
    /// Has the server serve the bundled file with that Id as a newer version, changed by change.
    /// </summary>
    public static void ServeNewer(string server, string id, Func<string, string> change)
    {
        var indexPath = Path.Combine(server, "files/routes/versionedfiles.xml");
        File.WriteAllText(indexPath, File.ReadAllText(indexPath).Replace($"Id=\"{id}\" Version=\"1\"", $"Id=\"{id}\" Version=\"2\""));
        var path = Path.Combine(server, "files/quatetia", id);
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllText(path, change(File.ReadAllText(Path.Combine(StubServer, "../../004_QUATETIA/versionedfiles", id))));
    }

    /// <summary>
    /// Taps the carousel's header entry with that title.
    /// </summary>
    public static void SelectTab(Page dayPage, string title) =>
        Tap((View)Find<Label>(dayPage, label => label.Text == title && label.Parent is StackLayout).Parent);

    /// <summary>
    /// The nav bar's visible button with that image: menu_button, back_button or contact_button.
    /// </summary>
    public static void NavBarButton(Page page, string image) =>
        Click(Find<evletro.Buttons.ImageButton>(page, b => b.IsVisible && b.Image.File == image));

    public static Page CurrentPage => Phone.Run(() => (Application.Current.MainPage as NavigationPage)?.CurrentPage ?? Application.Current.MainPage);

    public static T WaitFor<T>() where T : Page
    {
        Phone.WaitUntil(() => CurrentPage is T);
        return (T)CurrentPage;
    }

    public static T Find<T>(Element root, Func<T, bool> match = null) =>
        Phone.Run(() => root.Descendants().OfType<T>().First(element => match == null || match(element)));

    public static void Tap(View view) => Phone.Run(() =>
    {
        foreach (var recognizer in view.GestureRecognizers.OfType<TapGestureRecognizer>())
            recognizer.SendTapped(view);
    });

    public static void Click(Button button) => Phone.Run(() => ((IButtonController)button).SendClicked());

    public static string[] Lines(string prefix)
    {
        lock (Phone.Lines)
            return Phone.Lines.Where(line => line.StartsWith(prefix)).ToArray();
    }
}
