/*
 * Holds one shared AbcInfoLibrary, loaded once from the versioned files folder. Init must complete
 * before Info is read: it deserializes the index file on a worker thread, then fills each entry's
 * Text from the file that its Id names.
 */
using QUATETIA.Model;
using System;
using System.IO;
using System.Text;
using System.Threading.Tasks;

namespace QUATETIA.ViewModels
{
    internal class AbcInfoVM : ViewModelBase
    {
        private static volatile AbcInfoVM? _current;

        private bool _hasInitialized = false;

        private static object _syncRoot = new object();

        private AbcInfoLibrary? _info;

        public static AbcInfoVM Current
        {
            get
            {
                if (_current == null)
                {
                    lock (_syncRoot)
                    {
                        if (_current == null)
                            _current = new AbcInfoVM();
                    }
                }

                return _current;
            }
        }

        private AbcInfoVM() { }

        public AbcInfoLibrary Info
        {
            get
            {
                // Blocks reads before Init finishes; the flag is set only after _info is assigned.
                if (!_hasInitialized)
                    throw new Exception("AbcInfoLibrary not initialized");

                return _info;
            }
        }

        /// <summary>
        /// If the index file cannot be read, the exception surfaces from the await and the flag
        /// stays false, so Init can be called again.
        /// </summary>
        public async Task Init()
        {
            if (_hasInitialized)
                return;

            await Task.Run(() =>
            {
                AbcInfoLibrary infos = ReadXmlObject.FromLocalFileSystem<AbcInfoLibrary>(VersionedFilesVM.Current.LocalPath("abcinfo/abcinfo.xml"));

                foreach (AbcInfo info in infos.AbcInfos)
                {
                    try
                    {
                        // A missing or unreadable text file is skipped and leaves that entry's
                        // Text as it was deserialized, so one bad entry does not stop the load.
                        info.Text = File.ReadAllText(VersionedFilesVM.Current.LocalPath(info.Id), Encoding.UTF8);
                    }
                    catch { }
                }

                _info = infos;

                _hasInitialized = true;
            });
        }
    }
}
