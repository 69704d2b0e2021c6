/*
 * Code-behind for a recalculation control with no parameterless constructor, so it can only be
 * created in code, from either an observable collection of catalog models or a list of source ids,
 * plus a database context for SheetsCatalogsRecalculatorViewModel.
 */
using System.Collections.ObjectModel;
using System.Windows.Controls;
using ERP.Core.ViewModels;
using ERP.Core.Models;
using ERP.Core.ViewModels.SheetsCatalogs;
using ERP.Database;
using System.Collections.Generic;

namespace ERP.Core.UserControls.SheetsCatalogs
{
    /// <summary>
    /// Interaction logic for SheetsCatalogsRecalculator.xaml
    /// </summary>
    public partial class SheetsCatalogsRecalculator : UserControl
    {
        public SheetsCatalogsRecalculator(ObservableCollection<SheetsCatalogModel> sheetsCatalogModel, ErpDatabaseContainer dbContext)
        {
            DataContext = new SheetsCatalogsRecalculatorViewModel(sheetsCatalogModel, dbContext);

            InitializeComponent();
        }

        /// <summary>
        /// Id-based variant; like the other overload, it sets DataContext before
        /// InitializeComponent.
        /// </summary>
        public SheetsCatalogsRecalculator(List<System.Int32> sourceListIds, ErpDatabaseContainer dbContext)
        {
            DataContext = new SheetsCatalogsRecalculatorViewModel(sourceListIds, dbContext);

            InitializeComponent();
        }
    }
}
