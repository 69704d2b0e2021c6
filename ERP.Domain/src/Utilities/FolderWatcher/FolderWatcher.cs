/*
 * Watches one directory, without its subdirectories, for newly created entries that match a
 * filter, and reports them through two callbacks. The Created handler first calls the optional
 * early callback, then polls every 200 ms until the file can be opened for writing, and only then
 * calls the main callback with the change type as text. Dispose stops events and unhooks and
 * releases the underlying watcher, then clears the field.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Threading;
using ZetaLongPaths;

namespace ERP.Domain.Utilities.FolderWatcher {

    public class FolderWatcher
    {
        private FileSystemWatcher watcher;
        private readonly Action<ZlpFileInfo, string> _onFileCreatedAndReleasedCallback;
        private readonly Action<ZlpFileInfo> _onFileCreatedCallback;

        public FolderWatcher(string path, string filter, Action<ZlpFileInfo, string> onFileCreatedAndReleasedCallback, Action<ZlpFileInfo> onFileCreatedCallback = null) {
            _onFileCreatedAndReleasedCallback = onFileCreatedAndReleasedCallback;
            _onFileCreatedCallback = onFileCreatedCallback;

            watcher = new FileSystemWatcher();
            watcher.Path = path;
            watcher.IncludeSubdirectories = false;
            watcher.NotifyFilter = NotifyFilters.FileName | NotifyFilters.DirectoryName
                                 | NotifyFilters.LastWrite | NotifyFilters.LastAccess;

            watcher.Filter = filter;
            watcher.Created += _onFileCreated;
            watcher.EnableRaisingEvents = true;
        }

        private void _onFileCreated(object sender, FileSystemEventArgs e) {
            var fileInfo = new ZlpFileInfo(e.FullPath);

            // Notify that a new file was created.
            _onFileCreatedCallback?.Invoke(fileInfo);

            // Wait until the file is released.
            while (IsFileLocked(fileInfo)) {
                // Polling has no upper bound, so this handler returns only once the file opens for
                // writing.
                Thread.Sleep(200);
            }

            // Notify that the file has been created and released.
            _onFileCreatedAndReleasedCallback?.Invoke(fileInfo, e.ChangeType.ToString());
        }

        /// <summary>
        /// A file counts as locked only when opening it for write throws IOException or
        /// Win32Exception; any other exception propagates to the handler. The stream is disposed at
        /// once, so the check holds no handle open.
        /// </summary>
        protected virtual bool IsFileLocked(ZlpFileInfo fileInfo) {
            try {
                using (var stream = fileInfo.OpenWrite()) {
                }
            }
            catch (Exception e) when (e is IOException || e is Win32Exception) {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Raising is switched off before unhooking and disposing, so no new Created event starts
        /// during teardown.
        /// </summary>
        public void Dispose() {
            watcher.EnableRaisingEvents = false;
            watcher.Created -= _onFileCreated;
            watcher.Dispose();
            watcher = null;
        }
    }
}
