/*
 * Uploads a local file to Google Drive and packs a backup file into a zip archive. UploadFile gets
 * an authorized DriveService from _getService and streams the file into a Create media upload. It
 * reports progress and completion through optional callbacks and disposes the service afterwards.
 * ZipBackup stands alone and returns the path of the archive it writes.
 */
using ERP.Domain.Utilities.ZetaLongPathsExtensions;

using Google.Apis.Auth.OAuth2;
using Google.Apis.Drive.v3;
using Google.Apis.Drive.v3.Data;
using Google.Apis.Services;
using Google.Apis.Upload;
using Google.Apis.Util.Store;

using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Threading;

using ZetaLongPaths;

using File = Google.Apis.Drive.v3.Data.File;

namespace ERP.Domain.Components {
    public static class GoogleDriveOperations {
        private static string ApplicationName = "Jalvovik";
        private static string ClientId = "YOUR_GOOGLE_CLIENT_ID";
        private static string SecretId = "YOUR_GOOGLE_CLIENT_SECRET";

        public static object UploadFile(
            string path,
            string driveFolder,
            string customFileName = null,
            Action<int> onProgressChanged = null,
            Action onResponseReceived = null) {
            ZlpFileInfo sourceFile = new ZlpFileInfo(path);
            FilesResource.CreateMediaUpload request;

            List<KeyValuePair<string, object>> replacements = new List<KeyValuePair<string, object>> { 
                new KeyValuePair<string,object>("Name", sourceFile.NameWithoutExtension), 
                new KeyValuePair<string,object>("Extension", sourceFile.Extension)
            };
            string fileName = string.IsNullOrEmpty(customFileName) ?
                sourceFile.NameWithoutExtension :
                customFileName;
            // Example: driveFolder "abc", path C:\data\erp.bak and no custom name give
            // "abc/erp.bak", so the body below gets Name "erp.bak" and parent "abc".
            string destination = driveFolder + "/" + fileName + sourceFile.Extension;

            File body = new File {
                Name = Path.GetFileName(destination),
                Parents = new string[] { Path.GetDirectoryName(destination) }
            };

            var service = _getService();
            try {
                using (var stream = sourceFile.OpenRead()) {
                    request = service.Files.Create(body, stream, sourceFile.GetMimeType());
                    // Limits the response body to the new file's id, which is what ResponseBody
                    // hands back to the caller.
                    request.Fields = "id";
                    request.ProgressChanged += (IUploadProgress obj) => {
                        // Percentage of the file's byte length sent so far, truncated to an int:
                        // 512 of 2048 bytes gives 25.
                        onProgressChanged?.Invoke((int)((decimal)obj.BytesSent / (decimal)sourceFile.Length * 100));
                    };
                    request.ResponseReceived += (File obj) => {
                        onResponseReceived?.Invoke();
                    };
                    // Upload blocks until completion and does not throw on failure, so a failed
                    // upload throws its exception here.
                    IUploadProgress progress = request.Upload();
                    if (progress.Status == UploadStatus.Failed) throw progress.Exception;
                }
                return request.ResponseBody;
            }
            finally {
                // Runs whether the upload returned or threw, so the service is released in both
                // cases.
                if (service != null) service.Dispose();
            }


        }

        private static DriveService _getService() {
            string[] Scopes = {
                DriveService.Scope.Drive,
                DriveService.Scope.DriveFile
            };
            ClientSecrets CS = new ClientSecrets() { ClientId = ClientId, ClientSecret = SecretId };
            // Blocks on the async authorization. The FileDataStore keeps tokens in an absolute
            // folder (second argument true), keyed by the user name "SYSTEM", so later calls can
            // reuse them.
            UserCredential credential = GoogleWebAuthorizationBroker.AuthorizeAsync(CS,
                           Scopes,
                           "SYSTEM",
            CancellationToken.None, new FileDataStore(@"C:\Windows\SysWOW64\config\systemprofile\AppData\Roaming\Jalvovik\GoogleTokens", true)).Result;


            DriveService service = new DriveService(new BaseClientService.Initializer() {
                HttpClientInitializer = credential,
                ApplicationName = ApplicationName
            });
            // Long timeout so that large uploads are not cut off by the client's default limit.
            service.HttpClient.Timeout = TimeSpan.FromMinutes(100);

            return service;
        }

        public static string ZipBackup(string backupPath) {
            using (ZipArchive zip =
             ZipFile.Open(backupPath.Replace(".bak", string.Empty) + ".zip", ZipArchiveMode.Create)) {
                zip.CreateEntryFromFile(backupPath, ZlpPathHelper.GetFileNameFromFilePath(backupPath));
                return backupPath.Replace(".bak", string.Empty) + ".zip";
            }
        }

    }
}
