/*
 * Xunit tests that drive the app's first and later starts end to end, one scenario per test. Each
 * test starts the app through TheApp.Start, waits on the main loop for the page it expects, and
 * then clicks or taps the way a user would. It then checks the files in Phone.DataDirectory, the
 * stored Preferences and the page lines the app printed. A fresh start wipes the data and server
 * folders, recopies stubs/server and lets a serve callback change that copy before launch.
 * Starting with fresh: false keeps both folders, which acts as a later start of the same install.
 */
using System.IO;
using System.Linq;
using System.Xml.Linq;
using QUATETIA;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;
using CheckBox = QUATETIA.ContentViews.CheckBox;

public class StartTests
{
    /// <summary>
    /// Reads a file from the app's data folder by its relative path, so a file the app never wrote
    /// fails the test with an exception.
    /// </summary>
    private static string Data(string path) => File.ReadAllText(Path.Combine(Phone.DataDirectory, path));

    [Fact]
    public void FirstStartCopiesTheBundledFilesUpdatesThemAndAsksForMapsConsent()
    {
        TheApp.Start();
        TheApp.WaitFor<GoogleMapsConsentPage>();

        Assert.StartsWith("<?xml", Data("gpx/2018_4_wp.gpx"));
        Assert.Equal(File.ReadAllText(Path.Combine(Phone.ServerDirectory, "files/quatetia/abcinfo/b.txt")), Data("abcinfo/b.txt"));
        // Lines holds only what was printed since the last Start cleared it, so this exact pair
        // also proves that no other page was shown.
        Assert.Equal(new[] { "page: QUATETIA.InitPage", "page: QUATETIA.GoogleMapsConsentPage" }, TheApp.Lines("page: "));
    }

    [Fact]
    public void ConsentSwitchIsStoredAndOkOpensTheMainPageWithAboutOverIt()
    {
        TheApp.Start();
        var consent = TheApp.WaitFor<GoogleMapsConsentPage>();

        Phone.Run(() => TheApp.Find<Switch>(consent).IsToggled = false);
        // Read right after the toggle and before OK is clicked, so the switch must store its value
        // at once.
        Assert.False(Preferences.Get("AllowGoogleMapsKey", true));
        TheApp.Click(TheApp.Find<Button>(consent));

        TheApp.WaitFor<AboutPage>();
        // The root of the navigation stack under AboutPage is the main page, which means About was
        // pushed over it.
        Assert.IsType<MainPage>(Phone.Run(() => Application.Current.MainPage.Navigation.NavigationStack[0]));
    }

    [Fact]
    public void LaterStartsShowAboutOverTheMainPageUntilShowNoMoreIsTicked()
    {
        TheApp.Start();
        TheApp.Click(TheApp.Find<Button>(TheApp.WaitFor<GoogleMapsConsentPage>()));
        TheApp.WaitFor<AboutPage>();

        TheApp.Start(fresh: false);
        var about = TheApp.WaitFor<AboutPage>();
        TheApp.Tap(TheApp.Find<CheckBox>(about));
        Assert.True(Preferences.Get("AboutPageShowNoMoreKey", false));
        TheApp.Click(TheApp.Find<Button>(about));
        TheApp.WaitFor<MainPage>();

        TheApp.Start(fresh: false);
        TheApp.WaitFor<MainPage>();
        // On the third start, after Show no more was ticked, no About page appears between the
        // init page and the main page.
        Assert.Equal(new[] { "page: QUATETIA.InitPage", "page: QUATETIA.MainPage" }, TheApp.Lines("page: "));
    }

    [Fact]
    public void UpdateDownloadsNewerAndNewFilesForUseAtOnceDeletesUnlistedOnesAndKeepsFailedOnesOncePerDay()
    {
        // Edits the served index before launch: it drops c.txt, raises a.txt to version 3 and
        // abcinfo.xml to version 2, and adds d.txt at version 1 together with its file and a new
        // abcinfo.xml that lists it.
        TheApp.Start(serve: server =>
        {
            var indexPath = Path.Combine(server, "files/routes/versionedfiles.xml");
            var index = XDocument.Load(indexPath);
            var files = index.Root.Elements().ToList();
            files.Single(f => (string)f.Attribute("Id") == "abcinfo/c.txt").Remove();
            files.Single(f => (string)f.Attribute("Id") == "abcinfo/a.txt").SetAttributeValue("Version", 3);
            files.Single(f => (string)f.Attribute("Id") == "abcinfo/abcinfo.xml").SetAttributeValue("Version", 2);
            index.Root.Add(new XElement(files[0].Name, new XAttribute("Id", "abcinfo/d.txt"), new XAttribute("Version", 1),
                new XAttribute("Uri", "abcinfo/d.txt"), new XAttribute("LocalPath", "abcinfo/d.txt")));
            index.Save(indexPath);
            File.WriteAllText(Path.Combine(server, "files/quatetia/abcinfo/d.txt"), "new file");
            File.WriteAllText(Path.Combine(server, "files/quatetia/abcinfo/abcinfo.xml"),
                "<AbcInfoLibrary><AbcInfo Id=\"abcinfo/d.txt\" Title=\"Parking\"/></AbcInfoLibrary>");
        });
        TheApp.Click(TheApp.Find<Button>(TheApp.WaitFor<GoogleMapsConsentPage>()));
        TheApp.Click(TheApp.Find<Button>(TheApp.WaitFor<AboutPage>()));
        TheApp.Click(TheApp.Find<Button>(TheApp.WaitFor<MainPage>(), button => button.Text == "Info"));
        var abcPage = TheApp.WaitFor<AbcPage>();
        // Find uses First, so it throws when no label matches; these lines assert that the new
        // index and the new file are used in the same run.
        TheApp.Find<Label>(abcPage, label => label.Text == "Parking");
        TheApp.Find<Label>(abcPage, label => label.Text == "new file");

        Assert.Equal("new file", Data("abcinfo/d.txt"));
        Assert.False(File.Exists(Path.Combine(Phone.DataDirectory, "abcinfo/c.txt")));
        Assert.Equal(File.ReadAllText(Path.Combine(TheApp.StubServer, "../../004_QUATETIA/versionedfiles/abcinfo/a.txt")), Data("abcinfo/a.txt"));
        // Builds a sorted "Id=Version" list of the local abcinfo .txt entries. a.txt stays at 1
        // because its update failed, and c.txt is gone.
        string Versions() => string.Join(" ", XDocument.Parse(Data("versionedfiles.xml")).Root.Elements()
            .Where(f => ((string)f.Attribute("Id")).StartsWith("abcinfo/") && ((string)f.Attribute("Id")).EndsWith(".txt"))
            .Select(f => $"{(string)f.Attribute("Id")}={(string)f.Attribute("Version")}").OrderBy(v => v));
        Assert.Equal("abcinfo/a.txt=1 abcinfo/b.txt=2 abcinfo/d.txt=1", Versions());

        // A changed a.txt on a second start the same day is not fetched, because the update runs
        // at most once a day.
        File.WriteAllText(Path.Combine(Phone.ServerDirectory, "files/quatetia/abcinfo/a.txt"), "later");
        TheApp.Start(fresh: false);
        TheApp.WaitFor<AboutPage>();
        Assert.NotEqual("later", Data("abcinfo/a.txt"));
    }

    [Fact]
    public void WithoutTheServerTheAppStartsOnItsBundledFilesAndTriesAgainNextStart()
    {
        // With the files folder renamed, the stub listener answers every request with 404.
        TheApp.Start(serve: server => Directory.Move(Path.Combine(server, "files"), Path.Combine(server, "off")));
        TheApp.WaitFor<GoogleMapsConsentPage>();

        Assert.Equal(File.ReadAllText(Path.Combine(TheApp.StubServer, "../../004_QUATETIA/versionedfiles/abcinfo/b.txt")), Data("abcinfo/b.txt"));
        // The last-update date stays unset, so the next start tries the update again.
        Assert.Equal(System.DateTime.MinValue, Preferences.Get("VersionedFilesLastUpdateKey", System.DateTime.MinValue));

        Directory.Move(Path.Combine(Phone.ServerDirectory, "off"), Path.Combine(Phone.ServerDirectory, "files"));
        TheApp.Start(fresh: false);
        TheApp.WaitFor<GoogleMapsConsentPage>();
        Assert.Equal(File.ReadAllText(Path.Combine(TheApp.StubServer, "files/quatetia/abcinfo/b.txt")), Data("abcinfo/b.txt"));
        Assert.Equal(System.DateTime.Today, Preferences.Get("VersionedFilesLastUpdateKey", System.DateTime.MinValue));
    }
}
