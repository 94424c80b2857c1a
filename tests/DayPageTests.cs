/*
 * Drives the day page on the stub phone: the info tab's texts and stops, the route toggles and
 * what the map canvas and location map show for them, stop pages opened from buttons, canvas taps
 * and pins, the map settings and the maps-consent switch. The helpers only read the page they are
 * given: StopButtons lists the info tab's stops, WatchMap samples the canvas on each paint and
 * LoadedMap waits for the location map's data.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using QUATETIA;
using QUATETIA.ContentViews;
using QUATETIA.ViewModels;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using TouchTracking;
using TouchTracking.Forms;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.GoogleMaps;
using Xunit;
using Map = Xamarin.Forms.GoogleMaps.Map;

public class DayPageTests
{
    /// <summary>
    /// Button texts come in tree order, so assertions on them also check the order of the stops.
    /// </summary>
    private static string[] StopButtons(DayXPage page) =>
        Phone.Run(() => TheApp.Find<DayXInfoCV>(page).Descendants().OfType<Button>().Select(b => b.Text).ToArray());

    /// <summary>
    /// The map tab's canvas, and the colour of its last painted pixel at the given point.
    /// </summary>
    private static (SKCanvasView Canvas, System.Func<SKColor?> Pixel) WatchMap(DayXPage page, System.Func<SKSize, SKPointI> at)
    {
        var canvas = TheApp.Find<SKCanvasView>(page);
        SKColor? pixel = null;
        // The handler runs on every paint, so the returned function gives the colour of the latest
        // frame, or null before the first paint.
        Phone.Run(() => canvas.PaintSurface += (sender, e) =>
        {
            using (var image = e.Surface.Snapshot())
            using (var bitmap = SKBitmap.FromImage(image))
            {
                var point = at(canvas.CanvasSize);
                pixel = bitmap.GetPixel(point.X, point.Y);
            }
        });
        return (canvas, () => pixel);
    }

    private static Map LoadedMap(DayXPage page)
    {
        TheApp.SelectTab(page, "Location");
        var map = TheApp.Find<Map>(page);
        // Returns only once the map has three polylines and at least one pin.
        Phone.WaitUntil(() => map.Polylines.Count == 3 && map.Pins.Count > 0);
        return map;
    }

    [Fact]
    public void DayPageShowsTheDayAndEachTabFollowsTheRouteTogglesButNeverHidesTheLastRoute()
    {
        var page = TheApp.OpenDay(3);
        foreach (var text in new[] { "The Maas villages", "Malden - Mook - Cuijk - Grave.", "South along the Maas through Mook, Cuijk and Grave." })
            TheApp.Find<Label>(page, label => label.Text == text);
        var distances = Phone.Run(() => page.Descendants().OfType<DistanceButton>().ToArray());
        Assert.Equal(new[] { "50km", "80km", "115km" }, distances.Select(d => d.Text));
        Assert.Equal(new[] { "3.31 Mook heath", "3.32 Cuijk quay", "3.33 Grave fortress" }, StopButtons(page));

        TheApp.SelectTab(page, "Map");
        var map = WatchMap(page, size => new SKPointI((int)size.Width / 2, (int)size.Height / 2));
        // Full alpha at the centre means the canvas has painted there; that colour is the baseline
        // for the route change below.
        Phone.WaitUntil(() => map.Pixel()?.Alpha == 255);
        var withLongRoute = map.Pixel();
        var location = LoadedMap(page);

        // Turning off the 115km route drops the third stop, gives the polyline of stroke width 9
        // the TransparentColor resource and changes the canvas centre pixel.
        TheApp.Tap(distances[2]);
        Assert.Equal(new[] { "3.31 Mook heath", "3.32 Cuijk quay" }, StopButtons(page));
        var hidden = (Color)Application.Current.Resources["TransparentColor"];
        Assert.Equal(hidden, Phone.Run(() => location.Polylines.Single(l => l.StrokeWidth == 9).StrokeColor));
        Phone.WaitUntil(() => map.Pixel() != withLongRoute);

        // With 115km and 80km off, 50km is the last route, so tapping it must leave it active and
        // one polyline visible.
        TheApp.Tap(distances[1]);
        TheApp.Tap(distances[0]);
        Assert.Equal(new[] { "3.31 Mook heath" }, StopButtons(page));
        Assert.True(distances[0].IsActive);
        Assert.Equal(1, Phone.Run(() => location.Polylines.Count(l => l.StrokeColor != hidden)));
    }

    [Fact]
    public void StopButtonOpensTheStopPageWhoseMoreInfoOpensItsLinkOrIsHiddenAsIsAMissingPhoto()
    {
        // The served stops file loses the photo entry of stop 31, so its page below has no photo
        // while stop 32 keeps its own.
        var page = TheApp.OpenDay(3, serve: server => TheApp.ServeNewer(server, "data/superstops.xml",
            xml => xml.Replace("<Info Key=\"Photo\">photos/stop31.png</Info>", "")));
        TheApp.Click(TheApp.Find<Button>(page, button => button.Text == "3.32 Cuijk quay"));
        var stop = TheApp.WaitFor<SuperStopPage>();
        TheApp.Find<Label>(stop, label => label.Text == "Cuijk quay");
        TheApp.Find<Label>(stop, label => label.Text == "Lunch on the Maas quay.");
        Assert.EndsWith("photos/stop32.png", Phone.Run(() => ((FileImageSource)TheApp.Find<FFImageLoading.Forms.CachedImage>(stop, i => i.Source is FileImageSource).Source).File));
        TheApp.Click(TheApp.Find<Button>(stop, button => button.IsVisible));
        // The host prints each opened URI as a line starting with "uri: ", so this checks that
        // exactly one link was opened.
        Assert.Equal(new[] { "uri: https://cuijk.example.org/" }, TheApp.Lines("uri: "));

        TheApp.NavBarButton(stop, "back_button");
        TheApp.Click(TheApp.Find<Button>(TheApp.WaitFor<DayXPage>(), button => button.Text == "3.31 Mook heath"));
        var withoutLinkOrPhoto = TheApp.WaitFor<SuperStopPage>();
        // Stop 31 shows neither link nor photo: More info is hidden and the image in grid row 2
        // has no source.
        Assert.False(Phone.Run(() => TheApp.Find<Button>(withoutLinkOrPhoto, b => b.Text == "More info").IsVisible));
        Assert.Null(Phone.Run(() => TheApp.Find<FFImageLoading.Forms.CachedImage>(withoutLinkOrPhoto, i => Grid.GetRow(i) == 2).Source));
    }

    [Fact]
    public void MapTabOpensTheStopWhosePhotoIsTappedAfterZoomPanAndReset()
    {
        var page = TheApp.OpenDay(3);
        TheApp.SelectTab(page, "Map");
        var map = WatchMap(page, size => new SKPointI((int)size.Width / 2, (int)size.Height / 2));
        Phone.WaitUntil(() => map.Pixel()?.Alpha == 255);
        var canvas = map.Canvas;
        var grid = (Grid)canvas.Parent;
        var touch = (TouchEffect)grid.Effects[0];
        var size = Phone.Run(() => canvas.CanvasSize);
        // Touch points are in device-independent units and canvas points are in pixels, so pixel
        // positions are multiplied by this ratio.
        var dipsPerPixel = Phone.Run(() => canvas.Width) / size.Width;
        var fit = System.Math.Min(size.Width / 400, size.Height / 300);

        void Touch(long id, TouchActionType type, SKPoint pixel) => Phone.Run(() =>
            touch.OnTouchAction(grid, new TouchActionEventArgs(id, type, new Point(pixel.X * dipsPerPixel, pixel.Y * dipsPerPixel), type != TouchActionType.Released)));
        // OnScreen scales a point's offset from (200, 150) and adds the canvas centre and the pan;
        // with an 800 x 900 pixel canvas, fit = min(2, 3) = 2 and (50, 260) lands at (100, 670).
        SKPoint OnScreen(float x, float y, float scale, SKPoint moved) =>
            new SKPoint((x - 200) * scale + size.Width / 2 + moved.X, (y - 150) * scale + size.Height / 2 + moved.Y);
        // A press and release at one pixel is a tap; it must open the named stop, and the test
        // then returns to the day page.
        void TapOpens(SKPoint pixel, string title)
        {
            Touch(1, TouchActionType.Pressed, pixel);
            Touch(1, TouchActionType.Released, pixel);
            TheApp.Find<Label>(TheApp.WaitFor<SuperStopPage>(), label => label.Text == title);
            TheApp.NavBarButton(TheApp.CurrentPage, "back_button");
            TheApp.WaitFor<DayXPage>();
        }

        TapOpens(OnScreen(50, 260, fit, SKPoint.Empty), "Grave fortress");

        TheApp.Click(TheApp.Find<evletro.Buttons.ImageButton>(page, b => b.Image.File == "zoomin"));
        // After a 30 pixel drag down, the tap uses scale fit * 1.2 and this pan, so it hits only
        // if one zoom-in step scales by 1.2 and the drag moves the map by the pan.
        var pan = new SKPoint(0, 30);
        Touch(2, TouchActionType.Pressed, OnScreen(200, 150, fit, SKPoint.Empty));
        Touch(2, TouchActionType.Moved, OnScreen(200, 150, fit, pan));
        Touch(2, TouchActionType.Released, OnScreen(200, 150, fit, pan));
        TapOpens(OnScreen(50, 40, fit * 1.2f, pan), "Mook heath");

        TheApp.Click(TheApp.Find<evletro.Buttons.ImageButton>(page, b => b.Image.File == "zoomout"));
        TheApp.Click(TheApp.Find<evletro.Buttons.ImageButton>(page, b => b.Image.File == "zoomreset"));
        // Fit and no pan again: zoomreset must undo both the zoom and the pan.
        TapOpens(OnScreen(350, 40, fit, SKPoint.Empty), "Cuijk quay");
    }

    [Fact]
    public void LocationTabDrawsRoutesAndPinsOpensStopsAndKeepsItsSettings()
    {
        var page = TheApp.OpenDay(3);
        var map = LoadedMap(page);
        Assert.Equal(4, map.Pins.Count);
        Assert.All(map.Pins, pin => Assert.NotNull(pin.Icon));
        // The pin tagged 32 carries an address, and my location stays off until a fix is set
        // below.
        Assert.Equal("E-bike charging point", map.Pins.Single(pin => (string)pin.Tag == "32").Address);
        Assert.False(map.MyLocationEnabled);

        var framed = map.VisibleRegion;
        // Moving the map away gives zoomreset something to undo; it must bring back the framed
        // centre.
        Phone.Run(() => map.MoveToRegion(new MapSpan(new Position(52, 6), 1, 1)));
        TheApp.Click(TheApp.Find<evletro.Buttons.ImageButton>(TheApp.Find<DayXLocationCV>(page), b => b.Image.File == "zoomreset"));
        Assert.Equal(framed.Center, map.VisibleRegion.Center);

        Phone.Run(() => map.SendInfoWindowClicked(map.Pins.Single(pin => (string)pin.Tag == "33")));
        TheApp.Find<Label>(TheApp.WaitFor<SuperStopPage>(), label => label.Text == "Grave fortress");
        TheApp.NavBarButton(TheApp.CurrentPage, "back_button");

        TheApp.Click(TheApp.Find<evletro.Buttons.ImageButton>(TheApp.WaitFor<DayXPage>(), b => b.Image.File == "map_settings"));
        var settings = TheApp.WaitFor<MapSettingsPage>();
        Phone.Run(() => TheApp.Find<Switch>(settings).IsToggled = true);
        Phone.Run(() => TheApp.Find<Picker>(settings).SelectedIndex = 3);
        Assert.True(map.IsTrafficEnabled);
        Assert.Equal(MapType.Terrain, map.MapType);

        // A fix lets the next day's map turn on my location; finally clears it so later tests
        // start without one.
        Geolocation.CurrentFix = new Location(51.8, 5.85);
        try
        {
            Phone.Run(() => Application.Current.MainPage.Navigation.PopToRootAsync(false));
            TheApp.Tap(TheApp.Find<DayButton>(TheApp.WaitFor<MainPage>(), button => button.DayNumber == 2));
            // Day 2 opens a new map, so traffic and terrain on it show that the settings outlive
            // the page.
            var nextMap = LoadedMap(TheApp.WaitFor<DayXPage>());
            Assert.True(nextMap.IsTrafficEnabled);
            Assert.Equal(MapType.Terrain, nextMap.MapType);
            Phone.WaitUntil(() => nextMap.MyLocationEnabled && nextMap.UiSettings.MyLocationButtonEnabled);

            // After a new start the settings announce a change back to a default too.
            typeof(MapsSettings).GetField("_current", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            var changed = new List<string>();
            MapsSettings.Current.PropertyChanged += (sender, e) => changed.Add(e.PropertyName);
            TheApp.Click(TheApp.Find<evletro.Buttons.ImageButton>(TheApp.CurrentPage, b => b.Image.File == "map_settings"));
            var restarted = TheApp.WaitFor<MapSettingsPage>();
            Phone.Run(() => TheApp.Find<Switch>(restarted).IsToggled = false);
            Phone.Run(() => TheApp.Find<Picker>(restarted).SelectedIndex = 0);
            // Each value goes back to its default and still raises PropertyChanged once, in this
            // order.
            Assert.Equal(new[] { "IsTrafficEnabled", "MapType" }, changed);
        }
        finally
        {
            Geolocation.CurrentFix = null;
        }
    }

    [Fact]
    public void WithoutMapsConsentTheLocationSwitchReopensTheDayOnTheLocationTab()
    {
        var page = TheApp.OpenDay(1, allowMaps: false);
        TheApp.SelectTab(page, "Location");
        Assert.Empty(Phone.Run(() => page.Descendants().OfType<Map>().ToList()));

        Phone.Run(() => TheApp.Find<Switch>(TheApp.Find<DayXLocationDisabledCV>(page)).IsToggled = true);

        // A different DayXPage instance must become current: the day is reopened, not changed in
        // place.
        Phone.WaitUntil(() => TheApp.CurrentPage is DayXPage reopened && reopened != page);
        var location = TheApp.Find<DayXLocationCV>(TheApp.CurrentPage);
        Assert.True(location.IsVisible);
        // Two pages on the stack means the old day page is not left beneath the reopened one.
        Assert.Equal(2, Phone.Run(() => Application.Current.MainPage.Navigation.NavigationStack.Count));
    }
}
