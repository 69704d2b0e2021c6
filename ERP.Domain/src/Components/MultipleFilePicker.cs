/*
 * Wraps a multi-select open-file dialog that starts in an optional base folder, restricts choices
 * to a given extension list and returns the chosen paths.
 */
using System;
using System.Linq;
using Microsoft.Win32;

namespace ERP.Domain.Components
{
    public class MultipleFilePicker
    {
        private OpenFileDialog OpenFileDialog;

        public MultipleFilePicker(string basePath)
        {
            OpenFileDialog = new OpenFileDialog();

            if (basePath != null)
                OpenFileDialog.InitialDirectory = basePath;

            OpenFileDialog.Multiselect = true;
        }

        public string[] ShowDialog()
        {
            OpenFileDialog.ShowDialog();

            return OpenFileDialog.FileNames;
        }

        public void SetExtensions(string[] extensions)
        { 
            var s = String.Join("; ", extensions);

            // For example, {"*.png", "*.jpg"} gives the filter "image file (*.png; *.jpg) | *.png;
            // *.jpg", with one shared label.
            OpenFileDialog.Filter = $"image file ({s}) | {s}"; ;
        }
    }
}
