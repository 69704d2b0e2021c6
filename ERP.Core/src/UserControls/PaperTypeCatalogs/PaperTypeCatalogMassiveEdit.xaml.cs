/*
 * Code-behind for a mass edit form for paper type catalogs, built only through a constructor that
 * needs two dates, a cost rate and the list view model.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using ERP.Core.ViewModels.PaperTypeCatalogs;

namespace ERP.Core.UserControls.PaperTypeCatalogs
{
    /// <summary>
    /// Interaction logic for PaperTypeCatalogMassiveEdit.xaml
    /// </summary>
    public partial class PaperTypeCatalogMassiveEdit : UserControl
    {
        /// <summary>
        /// All four arguments are passed in order to PaperTypeCatalogMassiveEditViewModel, which is
        /// set as DataContext before the XAML loads.
        /// </summary>
        public PaperTypeCatalogMassiveEdit(DateTime d1, DateTime d2,decimal costRate, ViewModels.PaperTypeCatalogsEditableListViewModel editableListViewModel)
        {
            this.DataContext = new PaperTypeCatalogMassiveEditViewModel(d1,d2,costRate,editableListViewModel);
            InitializeComponent();
        }
    }
}
