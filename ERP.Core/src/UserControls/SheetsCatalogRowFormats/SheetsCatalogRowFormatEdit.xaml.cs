/*
 * Code-behind for a control that edits a sheets catalog row format, whose view model is built from
 * the parent inner list view model and the model being edited.
 */
using System.Windows.Controls;
using System.Windows.Markup;
using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Database;

namespace ERP.Core.UserControls.SheetsCatalogRowFormats
{
    public partial class SheetsCatalogRowFormatEdit : DynaUserControl
    {
        #region Constructors

        public SheetsCatalogRowFormatEdit()
        {
            InitializeComponent();
        }

        public SheetsCatalogRowFormatEdit(
            BaseInnerEditableListViewModel<SheetsCatalogRowFormatModel, SheetsCatalogRowFormat> innerEditableListViewModel,
            SheetsCatalogRowFormatModel entityModel)
        {
            // Set before InitializeComponent so the elements loaded from XAML inherit it as their
            // data context.
            DataContext = new SheetsCatalogRowFormatEditViewModel(innerEditableListViewModel, entityModel);
            InitializeComponent();
        }

        #endregion
    }
}
