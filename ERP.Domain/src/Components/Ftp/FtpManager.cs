/*
 * Downloads content from an FTP server with FtpWebRequest, copying a remote folder tree into a
 * local folder. Every request is built by CreateFtpWebRequest from the stored host and
 * credentials. Listings use LIST and file downloads use RETR. DownloadFtpDirectory lists one
 * remote folder, creates each subfolder locally before recursing into it, and downloads files one
 * at a time, so the tree is walked depth first.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Net;
using ZetaLongPaths;
using FileAccess = ZetaLongPaths.Native.FileAccess;

namespace ERP.Domain.Components.Ftp
{
    public class FtpManager
    {
        public delegate void FtpDownloadCompletedEventHandler();
        public delegate void FtpDownloadProgressChangedEventHandler(ProgressChangedEventArgs progressChangedEventArgs);

        public string Host { get; }
        public NetworkCredential Credentials { get; }

        public FtpManager(string host, NetworkCredential credentials)
        {
            Host = host;
            Credentials = credentials;
        }

        public FtpWebRequest CreateFtpWebRequest(string method, string path = "")
        {
            FtpWebRequest ftpWebRequest = (FtpWebRequest)WebRequest.Create(new Uri(Host + "/" + path));

            ftpWebRequest.Credentials = Credentials;
            ftpWebRequest.Method = method;

            return ftpWebRequest;
        }

        /// <summary>
        /// remoteRelativePath must be empty or end with a slash, because item names are appended to
        /// it directly. Starting from "", folder "docs" recurses with "docs/" and its file "a.txt"
        /// is fetched as "docs/a.txt". Local files with the same name are overwritten.
        /// </summary>
        public void DownloadFtpDirectory(string localDestinationPath, string remoteRelativePath = "")
        {
            foreach (FtpItem ftpItem in ListFtpItems(remoteRelativePath, ftpItem => !ftpItem.Info.IsSystemItem()))
            {
                // Skips names that are empty, ".", "..", or contain characters not allowed in file
                // names such as path separators, so Path.Combine below stays inside
                // localDestinationPath.
                if (!IsPlainItemName(ftpItem.Info.Name))
                {
                    continue;
                }

                string localFtpItemPath = Path.Combine(localDestinationPath, ftpItem.Info.Name);
                string remoteFtpItemPath = $"{remoteRelativePath}{ftpItem.Info.Name}";

                if (ftpItem is FtpDirectory ftpDirectory)
                {
                    if (!ZlpIOHelper.DirectoryExists(localFtpItemPath))
                    {
                        ZlpIOHelper.CreateDirectory(localFtpItemPath);
                    }

                    DownloadFtpDirectory(localFtpItemPath, $"{remoteFtpItemPath}/");
                }
                else if (ftpItem is FtpFile ftpFile)
                {
                    // Hidden files are skipped, but folders get no such check and are still
                    // walked.
                    if (ftpFile.IsHidden())
                    {
                        continue;
                    }

                    DownloadFtpFile(localFtpItemPath, remoteFtpItemPath);
                }
            }
        }
        private static bool IsPlainItemName(string name)
        {
            return !string.IsNullOrEmpty(name)
                && name != "."
                && name != ".."
                && name.IndexOfAny(Path.GetInvalidFileNameChars()) < 0;
        }

        /// <summary>
        /// Streams the RETR response to disk in 10240-byte chunks instead of holding the whole
        /// file. CreateAlways creates the file or truncates an existing one. If GetResponse throws,
        /// no local file is opened.
        /// </summary>
        public void DownloadFtpFile(string localDestinationPath, string remoteRelativePath = "")
        {
            FtpWebRequest ftpWebRequest = CreateFtpWebRequest("RETR", remoteRelativePath);

            using (FtpWebResponse ftpWebResponse = (FtpWebResponse)ftpWebRequest.GetResponse())
            {
                using (Stream responseStream = ftpWebResponse.GetResponseStream())
                {
                    using (var fileHandle = ZlpIOHelper.CreateFileHandle(localDestinationPath, ZetaLongPaths.Native.CreationDisposition.CreateAlways,
                    ZetaLongPaths.Native.FileAccess.GenericAll, ZetaLongPaths.Native.FileShare.Write))
                    {
                        using (FileStream fileStream = new FileStream(fileHandle, System.IO.FileAccess.Write))
                        {
                            byte[] buffer = new byte[10240];
                            int read;

                            while ((read = responseStream.Read(buffer, 0, buffer.Length)) > 0)
                            {
                                fileStream.Write(buffer, 0, read);
                            }
                        }
                    }
                }
            }
        }

        public List<FtpItem> ListFtpItems(Func<FtpItem, bool> ftpItemFilter = null)
        {
            return ListFtpItems(string.Empty, ftpItemFilter);
        }
        /// <summary>
        /// Clears the proxy and forces active mode, so the server opens the data connection back to
        /// this machine. Each response line becomes an FtpItemInfo and then a file or folder item;
        /// a null filter keeps every item.
        /// </summary>
        public List<FtpItem> ListFtpItems(string remoteRelativePath, Func<FtpItem, bool> ftpItemFilter = null)
        {
            FtpWebRequest ftpWebRequest = CreateFtpWebRequest("LIST", remoteRelativePath);

            ftpWebRequest.Proxy = null;
            ftpWebRequest.UsePassive = false;

            List<FtpItem> ftpItems = new List<FtpItem>();

            using (FtpWebResponse ftpWebResponse = (FtpWebResponse)ftpWebRequest.GetResponse())
            {
                using (Stream responseStream = ftpWebResponse.GetResponseStream())
                {
                    using (StreamReader responseStreamReader = new StreamReader(responseStream))
                    {
                        while (!responseStreamReader.EndOfStream)
                        {
                            FtpItemInfo ftpItemInfo = new FtpItemInfo(responseStreamReader.ReadLine());

                            FtpItem ftpItem = ftpItemInfo.CreateItem();

                            if (ftpItemFilter?.Invoke(ftpItem) ?? true)
                            {
                                ftpItems.Add(ftpItem);
                            }
                        }
                    }
                }
            }

            return ftpItems;
        }

    }
}
