/*
 * Keeps a local copy of a set of versioned files under the app data folder, listed by an XML index
 * that maps each id to a relative path and a version. On first use the index and every listed file
 * are copied from embedded resources. After that, at most once per calendar day, the server index
 * is compared with the local one: new or higher-versioned files are downloaded, files no longer
 * listed remotely are deleted, and a merged index is written back. One shared instance serves all
 * callers, and Init and UpdateFilesFromServer share a flag so that only one of them runs at a
 * time. UpdateFilesFromServer does nothing until Init has finished successfully once.
 */
using QUATETIA.Model;
using System;
using System.IO;
using System.Threading.Tasks;
using System.Linq;
using System.Collections.Generic;
using QUATETIA.Constants;
using static Xamarin.Essentials.FileSystem;
using static Xamarin.Essentials.Preferences;

namespace QUATETIA.ViewModels
{
    public class VersionedFilesVM
    {
        private static readonly string LibraryFolder = AppDataDirectory + "/";
        private static readonly string VersionedFilesLocalPath = LibraryFolder + "versionedfiles.xml";
        /// <summary>
        /// Volatile so the double-checked read in Current does not see a partly constructed
        /// instance.
        /// </summary>
        private static volatile VersionedFilesVM _current;
        private static readonly object _lockObject = new object();
        /// <summary>
        /// Set under the lock and cleared in the finally blocks. A call made while a sync runs
        /// returns at once with a completed task and does not wait for the running sync.
        /// </summary>
        private static bool _isSyncing = false;

        /// <summary>
        /// The index as last read from or written to disk.
        /// </summary>
        private VersionedFiles _localVersionedFiles;
        /// <summary>
        /// The server index, which is only set during an update.
        /// </summary>
        private VersionedFiles _remoteVersionedFiles;
        /// <summary>
        /// The index being built during an update, and the one saved afterwards.
        /// </summary>
        private VersionedFiles _nextLocalVersionedFiles;

        public static VersionedFilesVM Current
        {
            get
            {
                if (_current == null)
                {
                    lock (_lockObject)
                    {
                        if (_current == null)
                        {
                            _current = new VersionedFilesVM();
                        }
                    }
                }

                return _current;
            }
        }

        private VersionedFilesVM()
        {
        }

        /// <summary>
        /// Loads the index on first use. Throws FileNotFoundException if the index file is missing
        /// or the id is not listed.
        /// </summary>
        public string LocalPath(string id)
        {
            if (_localVersionedFiles == null)
            {
                ReadVersionedFilesObjectFromLocalFilesystem();
            }

            var versionedFile = _localVersionedFiles.Files.FirstOrDefault(item => item.Id == id);

            if (versionedFile == null)
            {
                throw new FileNotFoundException();
            }

            return ResolveLibraryPath(versionedFile.LocalPath);
        }

        /// <summary>
        /// Normalizes the combined path and rejects any result outside the library folder. For
        /// example, "a/b.txt" resolves inside the folder, while "../x" resolves above it and throws
        /// UnauthorizedAccessException.
        /// </summary>
        private static string ResolveLibraryPath(string relativePath)
        {
            string basePath = Path.GetFullPath(LibraryFolder);
            string fullPath = Path.GetFullPath(Path.Combine(basePath, relativePath));

            if (!fullPath.StartsWith(basePath, StringComparison.Ordinal))
            {
                throw new UnauthorizedAccessException(relativePath);
            }

            return fullPath;
        }

        /// <summary>
        /// Unlike UpdateFilesFromServer, exceptions from PrivateInit reach the caller, after the
        /// busy flag and the sync flag are cleared.
        /// </summary>
        public async Task Init()
        {
            lock (_lockObject)
            {
                if (_isSyncing)
                {
                    return;
                }

                _isSyncing = true;
            }

            try
            {
                Loading.Current.IsBusy = true;
                await PrivateInit();
            }
            finally
            {
                Loading.Current.IsBusy = false;
                _isSyncing = false;
            }
        }

        /// <summary>
        /// Every exception is swallowed. A failed update never reaches RememberLastUpdate, so the
        /// daily check stays open and the next call tries again.
        /// </summary>
        public async Task UpdateFilesFromServer()
        {
            lock (_lockObject)
            {
                if (_isSyncing)
                {
                    return;
                }

                _isSyncing = true;
            }

            try
            {
                Loading.Current.IsBusy = true;
                await PrivateUpdateFiles();
            }
            catch
            {
            }
            finally
            {
                Loading.Current.IsBusy = false;
                _isSyncing = false;
            }
        }

        /// <summary>
        /// Returns early once the preference is set. The preference is written only after the index
        /// and all files are copied, so a throw partway through makes the next Init start over.
        /// File.Create truncates whatever was copied earlier.
        /// </summary>
        private async Task PrivateInit()
        {
            if (Get("VersionedFilesSuccessfullyInitializedKey", false))
            {
                return;
            }

            await CopyResourceToLocal("QUATETIA.versionedfiles.versionedfiles.xml", VersionedFilesLocalPath);
            _localVersionedFiles = ReadXmlObject.FromLocalFileSystem<VersionedFiles>(VersionedFilesLocalPath);

            foreach (var versionedFile in _localVersionedFiles.Files)
            {
                // Resource names replace '/' with '.', so "a/b.txt" becomes
                // "QUATETIA.versionedfiles.a.b.txt". LocalPath here resolves against the index
                // just read.
                await CopyResourceToLocal("QUATETIA.versionedfiles." + versionedFile.LocalPath.Replace('/', '.'), LocalPath(versionedFile.Id));
            }

            Set("VersionedFilesSuccessfullyInitializedKey", true);
        }

        /// <summary>
        /// Throws FileNotFoundException when the resource is absent. Otherwise it creates the
        /// target directory and overwrites any existing file.
        /// </summary>
        private async Task CopyResourceToLocal(string resourceName, string localpath)
        {
            using (Stream stream = Resources.Current.GetResourceStream(resourceName))
            {
                if (stream == null)
                {
                    Trace($"EXCEPTION!!!\tResource not found: {resourceName}");
                    throw new FileNotFoundException(resourceName);
                }

                Directory.CreateDirectory(Path.GetDirectoryName(localpath));

                using (FileStream resourceFile = File.Create(localpath))
                {
                    await stream.CopyToAsync(resourceFile);
                }
            }
        }

        /// <summary>
        /// The order matters. Both indexes must be loaded before UpdateFiles compares them, and
        /// RememberLastUpdate must run last.
        /// </summary>
        private async Task PrivateUpdateFiles()
        {
            if (!Get("VersionedFilesSuccessfullyInitializedKey", false))
            {
                return;
            }

            if (!ShouldCheckForNewerFiles())
            {
                return;
            }

            ReadVersionedFilesObjectFromLocalFilesystem();
            await ReadVersionedFilesObjectFromServer();
            await UpdateFiles();
            await RememberLastUpdate();
        }

        /// <summary>
        /// If the stored date is yesterday, the check runs. Once RememberLastUpdate stores today,
        /// it returns false until the date changes.
        /// </summary>
        private bool ShouldCheckForNewerFiles() => Get("VersionedFilesLastUpdateKey", Constants.Preferences.VersionedFilesLastUpdateDefault) < DateTime.Today;

        /// <summary>
        /// Reread on each update, so the comparison uses the index as saved on disk.
        /// </summary>
        private void ReadVersionedFilesObjectFromLocalFilesystem()
        {
            if (!File.Exists(VersionedFilesLocalPath))
            {
                Trace($"EXCEPTION!!!\tFile not found: {VersionedFilesLocalPath}");
                throw new FileNotFoundException(VersionedFilesLocalPath);
            }

            _localVersionedFiles = ReadXmlObject.FromLocalFileSystem<VersionedFiles>(VersionedFilesLocalPath);
        }

        private async Task ReadVersionedFilesObjectFromServer()
        {
            _remoteVersionedFiles = await ReadXmlObject.FromServer<VersionedFiles>(Constants.Web.VersionedFilesServerUri);
        }

        /// <summary>
        /// Builds the next index from the remote list. It then downloads new or newer files and
        /// deletes files that are no longer listed, and WriteFile and DeleteFile patch the list
        /// when they fail.
        /// </summary>
        private async Task UpdateFiles()
        {
            _nextLocalVersionedFiles = new VersionedFiles { Files = new List<VersionedFile>() };

            /* Start from the remote versions. Files that fail to update fall back
               to their previous local entries before the index is saved to the device.
             */
            foreach (var remoteVersionedFile in _remoteVersionedFiles.Files)
            {
                _nextLocalVersionedFiles.Files.Add(remoteVersionedFile);
            }

            // A remote version 3 against a local version 2 downloads the file. An equal or lower
            // remote version skips the download but keeps the remote entry.
            foreach (var remoteFile in _remoteVersionedFiles.Files)
            {
                var localFile =
                    _localVersionedFiles.Files.FirstOrDefault(item => item.Id == remoteFile.Id);

                if (localFile == null || remoteFile.Version > localFile.Version)
                {
                    await WriteFile(remoteFile, localFile);
                }
            }

            // A successful delete leaves the id out of the next index, because that index was
            // seeded only from remote entries.
            foreach (var localFile in _localVersionedFiles.Files)
            {
                if (_remoteVersionedFiles.Files.FirstOrDefault(item => item.Id == localFile.Id) == null)
                {
                    DeleteFile(localFile);
                }
            }
        }

        /// <summary>
        /// On failure, the remote entry is replaced by the previous local entry. If the file was
        /// new, the entry is dropped, so the saved index never lists a version that was not
        /// written.
        /// </summary>
        private async Task WriteFile(VersionedFile remoteVersionedFile, VersionedFile localVersionedFile)
        {
            try
            {
                Trace($"Progress:\tWriteFile({remoteVersionedFile.Uri})");

                // Uri is taken as relative to the files base URL, joined with a single "/".
                Stream remoteStream = await WebServices.GetRemoteDataAsync(new Uri(Constants.Web.FilesBaseURL + "/" + remoteVersionedFile.Uri));

                // The server-supplied LocalPath goes through the same containment check as local
                // lookups.
                string localPath = ResolveLibraryPath(remoteVersionedFile.LocalPath);
                Directory.CreateDirectory(Path.GetDirectoryName(localPath));

                using (FileStream file = File.Create(localPath))
                {
                    await remoteStream.CopyToAsync(file);
                }
            }
            catch (Exception ex)
            {
                _nextLocalVersionedFiles.Files.Remove(remoteVersionedFile);

                if (localVersionedFile != null)
                {
                    _nextLocalVersionedFiles.Files.Add(localVersionedFile);
                }

                Trace($"EXCEPTION!!!\tWriteFile() Failed for remote file {remoteVersionedFile.Uri}:\n{ex.Message}");
            }
        }

        /// <summary>
        /// LocalPath still reads the old in-memory index here, because the swap happens only in
        /// RememberLastUpdate.
        /// </summary>
        private void DeleteFile(VersionedFile versionedFile)
        {
            try
            {
                Trace($"Progress:\tDeleteFile({versionedFile.Id})");
                File.Delete(LocalPath(versionedFile.Id));
            }
            catch (Exception ex)
            {
                // Re-adding the entry keeps the file listed in the index, since it is still on
                // disk.
                _nextLocalVersionedFiles.Files.Add(versionedFile);
                Trace($"EXCEPTION!!!\tDeleteFile() Failed for local file {versionedFile.Id}:\n{ex.Message}");
            }
        }

        private async Task RememberLastUpdate()
        {
            // The index is rewritten only after every download and delete, so the saved versions
            // match what is on disk. The date is set last, so a throw while writing the index
            // leaves today's check open. From then on LocalPath reads the index just saved.
            using (var file = File.CreateText(VersionedFilesLocalPath))
            {
                await file.WriteAsync(Serializer.Serialize(_nextLocalVersionedFiles));
            }

            // Swapping in the new index makes later LocalPath calls use it without rereading the
            // file.
            _localVersionedFiles = _nextLocalVersionedFiles;
            _remoteVersionedFiles = null;
            _nextLocalVersionedFiles = null;

            Set("VersionedFilesLastUpdateKey", DateTime.Today);
        }

        private void Trace(string msg)
        {
            System.Diagnostics.Trace.WriteLine($"\t\t\tQUATETIA\n{msg}");
        }
    }
}
