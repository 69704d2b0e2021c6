using System;
using System.Windows;
using Microsoft.Win32;

namespace ERP.Domain.Components
{
    /// <summary>
    /// Asks the user for one file, starting in the given folder, limited to the given extensions.
    /// </summary>
    public class FilePicker
    {
        private readonly OpenFileDialog _openFileDialog;

        public FilePicker(string basePath = null)
        {
            _openFileDialog = new OpenFileDialog { Multiselect = false };
            if (basePath != null)
                _openFileDialog.InitialDirectory = basePath;
        }

        /// <summary>
        /// Raised when the dialog cannot be shown; the picker then returns no file.
        /// </summary>
        public Action<Exception> OnOpenException { get; set; }

        public void SetExtensions(params string[] extensions)
        {
            var s = string.Join("; ", extensions);
            _openFileDialog.Filter = $"({s}) | {s}";
        }

        /// <summary>
        /// The chosen file's path; null when the user cancels.
        /// </summary>
        public string ShowDialog(Window owner = null)
        {
            try
            {
                bool? result = owner != null ? _openFileDialog.ShowDialog(owner) : _openFileDialog.ShowDialog();
                return result == true ? _openFileDialog.FileName : null;
            }
            catch (Exception ex)
            {
                OnOpenException?.Invoke(ex);
                return null;
            }
        }
    }
}
