using QUATETIA.Model;
using Xamarin.Forms;

namespace QUATETIA.ViewModels
{
    public class SuperStopPageVM : ViewModelBase
    {
        SuperStop? _superStop;

        public string? Title
        {
            get => this._superStop?.GetInfoValueOrDefault<string>("Title", this.Language);
        }

        public string? Description
        {
            get => this._superStop?.GetInfoValueOrDefault<string>("Description", this.Language);
        }

        /// <summary>
        /// Builds a new ImageSource on every read, with the path resolved through the versioned
        /// files folder; null when the stop has no photo.
        /// </summary>
        public ImageSource Photo
        {
            get
            {
                string? photo = this._superStop?.GetInfoValueOrDefault<string>("Photo", this.Language);
                return photo == null ? null : ImageSource.FromFile(VersionedFilesVM.Current.LocalPath(photo));
            }
        }

        public string? LinkToMoreInfo
        {
            get => this._superStop?.GetInfoValueOrDefault<string>("LinkToMoreInfo", this.Language);
        }

        /// <summary>
        /// Title, Description and LinkToMoreInfo return null when there is no stop or no entry for
        /// the current language.
        /// </summary>
        public SuperStopPageVM(SuperStop superStop)
        {
            this._superStop = superStop;
        }
    }
}
