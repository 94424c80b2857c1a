// Stand-in for FormsAppCompatActivity of Xamarin.Forms.Platform.Android. LoadApplication starts
// the app and shows its pages as renderers would: every shown element is platform-enabled (also
// ones added later) and laid out on the screen, pages get Appearing and Disappearing as MainPage
// changes and pages are pushed and popped, and one line is printed for each page shown.
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;


namespace Xamarin.Forms.Platform.Android
{
    /// <summary>
    /// The activity that hosts a Xamarin.Forms application.
    /// </summary>
    public class FormsAppCompatActivity : global::Android.App.Activity
    {
        private readonly HashSet<NavigationPage> _navigationPages = new HashSet<NavigationPage>();
        private Application _application;

        private static Rectangle Screen => new Rectangle(Point.Zero, Device.Info.ScaledScreenSize);

        public void LoadApplication(Application application)
        {
            _application = application;
            application.DescendantAdded += (sender, e) => Enable(e.Element);
            application.PropertyChanging += OnApplicationPropertyChanging;
            application.PropertyChanged += OnApplicationPropertyChanged;
            application.SendStart();
            Show(application.MainPage);
        }

        /// <summary>
        /// The back key: the app's page handles it; when it does not, the app closes.
        /// </summary>
        public virtual void OnBackPressed()
        {
            if (_application?.MainPage?.SendBackButtonPressed() != true)
                Forms.Print("back: the app closes");
        }

        private void OnApplicationPropertyChanging(object sender, PropertyChangingEventArgs e)
        {
            if (e.PropertyName == nameof(Application.MainPage))
                _application.MainPage?.SendDisappearing();
        }

        private void OnApplicationPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(Application.MainPage))
                Show(_application.MainPage);
        }

        /// <summary>
        /// Shows the page, then lays out the app on the screen, which may have turned as the page
        /// asked when it appeared.
        /// </summary>
        private void Show(Page page)
        {
            if (page == null)
                return;

            Enable(page);
            if (page is NavigationPage navigationPage && _navigationPages.Add(navigationPage))
            {
                navigationPage.Pushed += OnPushed;
                navigationPage.Popped += OnPopped;
                navigationPage.PoppedToRoot += OnPopped;
                ((INavigationPageController)navigationPage).PopRequested += OnPopRequested;
            }

            Forms.Print($"page: {((page as NavigationPage)?.CurrentPage ?? page).GetType().FullName}");
            page.SendAppearing();
            _application.MainPage.Layout(Screen);
            page.Layout(page.Parent is NavigationPage parent ? parent.Bounds : Screen);
        }

        private void OnPushed(object sender, NavigationEventArgs e)
        {
            var navigationPage = (NavigationPage)sender;
            var stack = navigationPage.Navigation.NavigationStack;
            if (stack.Count > 1)
                stack[stack.Count - 2].SendDisappearing();
            Show(e.Page);
        }

        /// <summary>
        /// As a native transition does, a pop takes the page off the stack on a later turn of the
        /// main loop.
        /// </summary>
        private void OnPopRequested(object sender, Internals.NavigationRequestedEventArgs e)
        {
            var transition = new TaskCompletionSource<bool>();
            MainLooper.Current.Post(_ => transition.SetResult(true), null);
            e.Task = transition.Task;
        }

        private void OnPopped(object sender, NavigationEventArgs e)
        {
            var navigationPage = (NavigationPage)sender;
            e.Page.SendDisappearing();
            Show(navigationPage.CurrentPage);
        }

        private static void Enable(Element element)
        {
            foreach (var visualElement in element.Descendants().Prepend(element).OfType<VisualElement>())
                visualElement.IsPlatformEnabled = true;
        }
    }
}
