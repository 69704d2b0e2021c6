/*
 * Code-behind for a mass add form for paper type catalogs; its only constructor builds the view
 * model from the owning list view model and a callback.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using ERP.Core.ViewModels.PaperTypeCatalogs;

namespace ERP.Core.UserControls.PaperTypeCatalogs
{
    /// <summary>
    /// Interaction logic for PaperTypeCatalogMassiveAdd.xaml
    /// </summary>
    public partial class PaperTypeCatalogMassiveAdd : UserControl, DynaUserControl
    {
        /// <summary>
        /// The callback is optional and defaults to null; it is passed through to the view model
        /// together with the list view model before InitializeComponent runs.
        /// </summary>
        public PaperTypeCatalogMassiveAdd(ViewModels.PaperTypeCatalogsEditableListViewModel paperTypeCatalogsEditableList, Action afterSaveCallback = null)
        {
            this.DataContext = new PaperTypeCatalogMassiveAddViewModel(paperTypeCatalogsEditableList, afterSaveCallback);
            InitializeComponent();
        }
    }
}
