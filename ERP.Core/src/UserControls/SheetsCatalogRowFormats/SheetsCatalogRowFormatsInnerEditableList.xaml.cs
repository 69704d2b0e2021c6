/*
 * Code-behind for the inner list of sheet catalog row formats; it only loads the markup and sets
 * no data context in code.
 */
using System.Windows.Controls;
using System.Windows;

using ERP.Core.Models;
using ERP.Core.ViewModels;

using TomsToolbox.Essentials;
using Notification.Wpf;

namespace ERP.Core.UserControls.SheetsCatalogRowFormats
{
    public partial class SheetsCatalogRowFormatsInnerEditableList : UserControl, DynaUserControl
    {
        #region Lifecycle

        public SheetsCatalogRowFormatsInnerEditableList()
        {
            InitializeComponent();
        }

        #endregion
    } // class
} // namespace
