using Microsoft.Win32;

namespace ERP.Domain.Components
{
    /// <summary>
    /// Asks the user for a folder.
    /// </summary>
    public class FolderPicker
    {
        /// <summary>
        /// The chosen folder, starting in the given one; the given one again when the user cancels.
        /// </summary>
        public string SetPath(string initialPath)
        {
            var dialog = new OpenFolderDialog();
            if (!string.IsNullOrEmpty(initialPath))
                dialog.InitialDirectory = initialPath;
            return dialog.ShowDialog() == true ? dialog.FolderName : initialPath;
        }
    }
}
