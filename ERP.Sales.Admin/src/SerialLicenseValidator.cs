/*
 * Finds a working licence serial, keeping it in a serial.lic file in the given folder.
 * ValidarSerial reads the stored serial and checks it against the licence server through LicModel,
 * with the caller's progress callbacks around the check. If the file is missing or empty, or the
 * check fails, it asks the caller's registration callback for a serial and writes that serial to
 * the file. The caller receives whichever serial was settled on.
 */
using ERP.Lic;
using System;
using System.IO;
using System.Threading.Tasks;

namespace ERP.Core
{
    public class SerialLicenseValidator
    {
        private string SerialFilePath;
        private string SerialFolderPath;
        private Action LoadingProgress;
        private Action LoadingProgressFinish;
        private Func<string> LicenseRegistration;
        private string LicServerUrl;
        /// <summary>
        /// All three callbacks may be null; every call to them uses ?. so a missing one is simply
        /// skipped.
        /// </summary>
        public SerialLicenseValidator(string serialFolderPath, Action loadingProgress, Action loadingProgressFinish, Func<string> licenseRegistration, string licServerUrl = null)
        {
            SerialFolderPath = serialFolderPath;
            SerialFilePath = Path.Combine(SerialFolderPath, "serial.lic");
            // A null or empty server address falls back to a built-in default address.
            LicServerUrl = string.IsNullOrEmpty(licServerUrl) ? "https://license-api.example" : licServerUrl;

            LoadingProgress = loadingProgress;
            LoadingProgressFinish = loadingProgressFinish;

            LicenseRegistration = licenseRegistration;
        }

        public async Task<string> ValidarSerial()
        {
            bool serialRegistradoValido = false;

            string serialAsString = null;
            // With no file there is nothing to check. The folder is created so that a serial
            // entered later can be written to it.
            if (!File.Exists(SerialFilePath))
            {
                var di = new DirectoryInfo(SerialFolderPath);
                if (!di.Exists)
                {
                    di.Create();
                }
            }
            else
            {
                serialAsString = File.ReadAllText(SerialFilePath);
                if (!string.IsNullOrEmpty(serialAsString))
                {
                    try
                    {
                        LoadingProgress?.Invoke();
                        // The progress pair runs only around the server call; finally makes sure
                        // the finish callback runs even if the call throws.
                        var res = await ValidarLicencia(serialAsString);

                        // Any non-null activation counts as valid; if the call throws, the flag
                        // stays false and registration is asked for instead.
                        if (res != null)
                        {
                            serialRegistradoValido = true;
                        }
                    }
                    catch (Exception)
                    {
                        // A serial the licence server could not confirm is not valid.
                        serialRegistradoValido = false;
                    }
                    finally
                    {
                        LoadingProgressFinish?.Invoke();
                    }
                }
            }

            if (!serialRegistradoValido)
            {
                // This branch runs for a missing file, an empty file or a failed check. The serial
                // read from the file is replaced by whatever the callback returns, which may be
                // null.
                serialAsString = LicenseRegistration?.Invoke();
                if (!string.IsNullOrEmpty(serialAsString))
                {
                    // Only a non-empty serial is written, so a cancelled registration leaves the
                    // existing file as it was.
                    RegistrarSerialLicencia(serialAsString);
                }
            }

            // The result can be null or empty when no serial was validated or entered, so callers
            // need to check it.
            return serialAsString;
        }

        private async Task<SerialActivationEnterprise> ValidarLicencia(string serialLicencia)
        {
            var licModel = new LicModel(LicServerUrl);
            return await licModel.GetSerialActivationCustomer(serialLicencia);
        }

        private void RegistrarSerialLicencia(string serial)
        {
            File.WriteAllText(SerialFilePath, serial);
        }
    }
}
