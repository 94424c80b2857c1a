/*
 * Fetches the server's message list and writes each new message meant for all platforms, or for
 * this one, to its own file in the app data folder. It then rebuilds today's list from those
 * files. The highest message id stored so far, kept in preferences, marks where the next fetch
 * starts: only ids above it are written. MessagesOfTheDay stays null until CheckForUpdates has
 * run. MarkAsRead rewrites one file and updates the matching shown item.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using QUATETIA.Model;
using QUATETIA.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace QUATETIA
{
    /// <summary>
    /// Fetches the server's messages, keeps those meant for this platform in the app's data
    /// folder, one file each, and lists today's.
    /// </summary>
    public class MessagesService : ViewModelBase
    {
        private static volatile MessagesService _current;

        private static readonly object _lockObject = new object();

        private static readonly string MessagesFolder = FileSystem.AppDataDirectory + "/" + Constants.IO.MessagesLocalFolder;

        private ObservableCollection<VmMessage> _messagesOfTheDay;

        private MessagesService() { }

        public static MessagesService Current
        {
            get
            {
                if (_current == null)
                {
                    lock (_lockObject)
                    {
                        if (_current == null)
                            _current = new MessagesService();
                    }
                }

                return _current;
            }
        }

        /// <summary>
        /// Today's messages, oldest first; null until the first check.
        /// </summary>
        public ObservableCollection<VmMessage> MessagesOfTheDay
        {
            get => this._messagesOfTheDay;
            set => this.SetProperty(ref _messagesOfTheDay, value, nameof(MessagesOfTheDay));
        }

        /// <summary>
        /// Keeps the messages newer than the latest one retrieved, announces them, and lists
        /// today's. A failed check is traced, not thrown; the kept messages are listed all the same.
        /// </summary>
        public async Task CheckForUpdates()
        {
            try
            {
                var messages = await ReadXmlObject.FromServer<Messages>(Constants.Web.MessagesUri);
                // Defaults to 0, so on first run every positive id counts as new. Example: with 7
                // stored and server ids 5, 8 and 9, only 8 and 9 are kept.
                var latest = Preferences.Get("LatestedRetrievedMessageKey", 0);
                var newMessages = messages.Items
                    .Where(m => m.Id > latest && (m.Audience == Audience.All || m.Audience.ToString() == Device.RuntimePlatform))
                    .ToList();

                // Makes the folder before any write, because WriteAllText does not create folders;
                // it does nothing when the folder already exists.
                Directory.CreateDirectory(MessagesFolder);
                foreach (var message in newMessages)
                {
                    this.Write(message);
                }

                if (newMessages.Count > 0)
                {
                    // Set only after every file is written, so a failed write leaves the stored id
                    // unchanged and those messages are fetched again next time.
                    Preferences.Set("LatestedRetrievedMessageKey", newMessages.Max(m => m.Id));
                    MessagingCenter.Send(this, Constants.MessagingCenter.NewMessageReceived);
                }

                Preferences.Set("MessagesLastUpdateKey", DateTime.Now);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine($"\t\t\tQUATETIA\nEXCEPTION!!!\tCheckForUpdates() Failed:\n{ex.Message}");
            }

            // Runs even after a failed check, reading every file again, so IsRead shows earlier
            // MarkAsRead calls.
            this.MessagesOfTheDay = new ObservableCollection<VmMessage>(
                this.ReadAll()
                    .Where(m => m.Date.Date == DateTime.Today)
                    .OrderBy(m => m.Id)
                    .Select(m => new VmMessage { MessageId = m.Id, Title = m.Title, Text = m.Text, IsRead = m.IsRead }));
        }

        /// <summary>
        /// Marks the message read, in its file and in today's list.
        /// </summary>
        public void MarkAsRead(int messageId)
        {
            var message = this.ReadAll().FirstOrDefault(m => m.Id == messageId);
            if (message == null)
                return;

            message.IsRead = true;
            this.Write(message);

            // Before the first check there is no list, so only the file changes.
            foreach (var vmMessage in this.MessagesOfTheDay?.Where(m => m.MessageId == messageId) ?? Enumerable.Empty<VmMessage>())
            {
                vmMessage.IsRead = true;
            }
        }

        private Message[] ReadAll()
        {
            if (!Directory.Exists(MessagesFolder))
                return new Message[0];

            // Reads every file in the folder as a Message; the order is not sorted here.
            return Directory.GetFiles(MessagesFolder)
                .Select(path => ReadXmlObject.FromLocalFileSystem<Message>(path))
                .ToArray();
        }

        private void Write(Message message)
        {
            // The same id gives the same file name, so writing a message again replaces its file.
            File.WriteAllText(MessagesFolder + string.Format(Constants.IO.MessageFileNameFormat, message.Id), Serializer.Serialize(message));
        }
    }

    /// <summary>
    /// A message as the pages show it.
    /// </summary>
    public class VmMessage : ViewModelBase
    {
        private bool _isRead;

        public int MessageId { get; set; }

        public string Title { get; set; }

        public string Text { get; set; }

        public bool IsRead
        {
            get => this._isRead;
            set => this.SetProperty(ref _isRead, value, nameof(IsRead));
        }
    }
}
