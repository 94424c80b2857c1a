/*
 * Page that clears list selection after each tap and, when the page leaves the screen, marks each
 * message of the day as read.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using QUATETIA.ContentViews;

using evletro.KPPage.Abstractions;

using Xamarin.Essentials;
namespace QUATETIA
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MessagesPage : KPPage
	{

		public MessagesPage()
		{
			InitializeComponent();
		}


        void OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            ListView listView = sender as ListView;
            // Clearing the selection keeps the tapped row from staying highlighted.
            listView.SelectedItem = null;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // With no messages loaded, there is nothing to mark as read.
            if (MessagesService.Current.MessagesOfTheDay == null) return;
            foreach (VmMessage m in MessagesService.Current.MessagesOfTheDay)
            {
                MessagesService.Current.MarkAsRead(m.MessageId);
            }
        }

    }

}
