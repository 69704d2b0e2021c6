/*
 * Code-behind for a control that adds a sheets catalog row format, whose view model is built from
 * the parent inner list view model and the model being added.
 */
using System.Windows.Controls;
using System.Windows.Markup;
using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Database;

namespace ERP.Core.UserControls.SheetsCatalogRowFormats
{
    public partial class SheetsCatalogRowFormatAdd : DynaUserControl
    {
        #region Constructors

        public SheetsCatalogRowFormatAdd()
        {
            InitializeComponent();
        }

        public SheetsCatalogRowFormatAdd(
            BaseInnerEditableListViewModel<SheetsCatalogRowFormatModel, SheetsCatalogRowFormat> innerEditableListViewModel,
            SheetsCatalogRowFormatModel entityModel)
        {
            // Set before InitializeComponent so the elements loaded from XAML inherit it as their
            // data context.
            DataContext = new SheetsCatalogRowFormatAddViewModel(innerEditableListViewModel, entityModel);
            InitializeComponent();
        }

        #endregion
    }
}
