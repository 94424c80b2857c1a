/*
 * Starts the app on its main page and checks where each control leads: day buttons, the day
 * highlight, the rotating messages and their read marks, and the info, sponsor, contact and menu
 * pages. A link counts as opened when the host prints a line for it, which TheApp.Lines gathers by
 * prefix.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using FFImageLoading.Forms;
using QUATETIA;
using QUATETIA.ContentViews;
using QUATETIA.Converters;
using QUATETIA.Pages;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

public class MainPageTests
{
    [Fact]
    public void DayButtonOpensThatDaysPageAndNoEventDayIsHighlightedToday()
    {
        var main = TheApp.OpenMainPage();
        var normal = (Color)Application.Current.Resources["DayXTextColor"];
        // The test expects no event day to be today, so every day button keeps the normal text
        // colour.
        Assert.All(Phone.Run(() => main.Descendants().OfType<DayButton>().ToList()), button => Assert.Equal(normal, button.TextColor));

        TheApp.Tap(TheApp.Find<DayButton>(main, button => button.DayNumber == 2));

        var dayPage = TheApp.WaitFor<DayXPage>();
        Assert.Equal("Day 2", TheApp.Find<NavBar>(dayPage).Caption);
    }

    [Fact]
    public void DayButtonOpensTheDayWithoutStopsWhenTheStopsFailToLoad()
    {
        // The served stops file is cut to its first 200 characters, and the day page must still
        // open, with no stop buttons.
        var main = TheApp.OpenMainPage(serve: server => TheApp.ServeNewer(server, "data/superstops.xml", xml => xml.Substring(0, 200)));
        TheApp.Tap(TheApp.Find<DayButton>(main, button => button.DayNumber == 3));

        var dayPage = TheApp.WaitFor<DayXPage>();
        Assert.Empty(Phone.Run(() => TheApp.Find<DayXInfoCV>(dayPage).Descendants().OfType<Button>().ToList()));
    }

    [Fact]
    public void DayHighlightConverterHighlightsTheEventDayThatIsToday()
    {
        var converter = new DayHighlightConverter { HighlightedColor = Color.Red, NormalColor = Color.Blue };
        object Convert(DateTime today, string day) => converter.Convert(today, typeof(Color), day, CultureInfo.InvariantCulture);

        // The time of day does not stop a match: 9:30 on the first date still highlights day "1".
        Assert.Equal(Color.Red, Convert(new DateTime(2018, 6, 23, 9, 30, 0), "1"));
        Assert.Equal(Color.Blue, Convert(new DateTime(2018, 6, 26), "3"));
        Assert.Equal(Color.Blue, Convert(new DateTime(2019, 6, 26), "4"));
    }

    [Fact]
    public void MessagesViewerRotatesTodaysMessagesAndLeavingTheListMarksThemRead()
    {
        string Message(int id, string audience, DateTime date, string title) =>
            $"<Message Id=\"{id}\" Audience=\"{audience}\" Date=\"{date:yyyy-MM-ddTHH:mm:ss}\"><Title>{title}</Title><Text>text {id}</Text></Message>";
        // Of four messages, only the two dated today for all or for Android are shown; the one
        // from yesterday and the one for iOS are left out.
        var main = TheApp.OpenMainPage(serve: server => File.WriteAllText(Path.Combine(server, "files/routes/messages.xml"),
            "<Messages>" + Message(1, "All", DateTime.Today.AddDays(-1), "Yesterday") + Message(2, "All", DateTime.Today, "First")
            + Message(3, "iOS", DateTime.Today, "For iOS") + Message(4, "Android", DateTime.Today.AddHours(9), "Second") + "</Messages>"));

        var viewer = TheApp.Find<MessagesViewer>(main);
        Phone.WaitUntil(() => viewer.Text == "First");
        // The viewer starts on First and then turns to Second within the longer wait.
        Phone.WaitUntil(() => viewer.Text == "Second", 8);

        TheApp.Tap(TheApp.Find<CachedImage>(main, image => image.GestureRecognizers.Count > 0));
        var messagesPage = TheApp.WaitFor<MessagesPage>();
        var list = TheApp.Find<ListView>(messagesPage);
        Assert.Equal(new[] { "First", "Second" }, Phone.Run(() => ((IEnumerable<VmMessage>)list.ItemsSource).Select(m => m.Title).ToArray()));
        // The first Image in the first item's view is its read mark.
        var readMark = Phone.Run(() => ((ViewCell)list.TemplatedItems[0]).View.Descendants().OfType<Image>().First());
        Assert.Equal("message_unread.png", Phone.Run(() => ((FileImageSource)readMark.Source).File));

        TheApp.NavBarButton(messagesPage, "back_button");
        TheApp.WaitFor<MainPage>();
        // Going back to the main page marks the listed messages read, and the same Image updates
        // its source.
        Assert.Equal("message_read.png", Phone.Run(() => ((FileImageSource)readMark.Source).File));

        // A restart that keeps data opens on AboutPage, and the read marks are still set, so they
        // were stored.
        TheApp.Start(fresh: false);
        TheApp.WaitFor<AboutPage>();
        Assert.All(Phone.Run(() => MessagesService.Current.MessagesOfTheDay.ToList()), m => Assert.True(m.IsRead));
    }

    [Fact]
    public void InfoButtonOpensTheAbcInfoPage()
    {
        var main = TheApp.OpenMainPage();
        TheApp.Click(TheApp.Find<Button>(main, button => button.Text == "Info"));

        var abcPage = TheApp.WaitFor<AbcPage>();
        var text = File.ReadAllText(Path.Combine(Phone.DataDirectory, "abcinfo/a.txt"));
        TheApp.Find<Label>(abcPage, label => label.Text == text);
    }

    [Fact]
    public void SponsorLogosOpenTheirWebsites()
    {
        var main = TheApp.OpenMainPage();
        TheApp.Click(TheApp.Find<Button>(main, button => button.Text == "Sponsors"));
        var sponsors = TheApp.WaitFor<SponsorPage>();

        foreach (var logo in Phone.Run(() => sponsors.Descendants().OfType<CachedImage>().Where(i => i.GestureRecognizers.Count > 0).ToList()))
            TheApp.Tap(logo);

        // Distinct makes a repeated link count once; the prefix leaves out URIs that are not http.
        Assert.Equal(8, TheApp.Lines("uri: http").Distinct().Count());
    }

    [Fact]
    public void NavBarGoesBackClosesTheDayTabsCallsForHelpAndOpensTheMenu()
    {
        var main = TheApp.OpenMainPage();
        TheApp.NavBarButton(main, "contact_button");
        TheApp.Click(TheApp.Find<Button>(TheApp.WaitFor<EmergencyCallPage>()));
        // The call button opens a tel: URI, printed like any other link.
        Assert.Contains("uri: tel:+31612345678", TheApp.Lines("uri: "));
        TheApp.NavBarButton(TheApp.CurrentPage, "back_button");
        TheApp.WaitFor<MainPage>();

        TheApp.Tap(TheApp.Find<DayButton>(main, button => button.DayNumber == 1));
        var carousel = TheApp.Find<evletro.CarouselTabs.CarouselTabbedView>(TheApp.WaitFor<DayXPage>());
        TheApp.NavBarButton(TheApp.CurrentPage, "back_button");
        TheApp.WaitFor<MainPage>();
        // Leaving the day empties its tab carousel.
        Assert.Empty(carousel.ItemsSource);

        TheApp.NavBarButton(main, "menu_button");
        TheApp.WaitFor<MenuPage>();
    }

    [Fact]
    public void MenuEntriesOpenTheirPagesAndLinks()
    {
        var main = TheApp.OpenMainPage();
        // Each entry starts from the menu: when another page is showing, the stack is popped to
        // root without animation and the menu button is tapped.
        MenuPage OpenMenu()
        {
            if (!(TheApp.CurrentPage is MenuPage))
            {
                Phone.Run(() => Application.Current.MainPage.Navigation.PopToRootAsync(false));
                TheApp.NavBarButton(main, "menu_button");
            }
            return TheApp.WaitFor<MenuPage>();
        }
        void Entry(string text) => TheApp.Tap(TheApp.Find<Label>(OpenMenu(), label => label.Text == text));

        // The menu's image button leads back to the main page.
        TheApp.Click(TheApp.Find<evletro.Buttons.ImageButton>(OpenMenu()));
        TheApp.WaitFor<MainPage>();

        Entry("About");
        TheApp.WaitFor<AboutPage>();

        Entry("Municipalities");
        foreach (var name in Phone.Run(() => TheApp.WaitFor<MunicipalitiesPage>().Descendants().OfType<Label>().Where(l => l.GestureRecognizers.Count > 0).ToList()))
            TheApp.Tap(name);
        // The counts are running totals of the lines printed so far: 14 distinct http URIs after
        // the municipality names, 16 lines after the app-info logos and 17 after the contact link.
        Assert.Equal(14, TheApp.Lines("uri: http").Distinct().Count());

        Entry("About the app");
        var appInfo = TheApp.WaitFor<KPInfoPage>();
        // The label must show the page's app-info text, and that text must include the app's
        // version.
        TheApp.Find<Label>(appInfo, label => label.Text == appInfo.KpAppInfo && label.Text.Contains(AppInfo.VersionString));
        foreach (var logo in Phone.Run(() => appInfo.Descendants().OfType<CachedImage>().Where(i => i.GestureRecognizers.Count > 0).ToList()))
            TheApp.Tap(logo);
        Assert.Equal(16, TheApp.Lines("uri: http").Length);

        Entry("Contact");
        var contact = TheApp.WaitFor<ContactPage>();
        Assert.Contains("info@", TheApp.Find<LabelHtml.Forms.Plugin.Abstractions.HtmlLabel>(contact).Text);
        TheApp.Tap(TheApp.Find<Label>(contact, label => label.GestureRecognizers.Count > 0));
        Assert.Equal(17, TheApp.Lines("uri: http").Length);

        Entry("Privacy");
        Phone.Run(() => TheApp.Find<Switch>(TheApp.WaitFor<PrivacyPage>()).IsToggled = false);
        // Turning the switch off stores false under the key; the default of true makes this check
        // fail if nothing was stored.
        Assert.False(Preferences.Get("AllowGoogleMapsKey", true));
    }
}
