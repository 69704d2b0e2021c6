/*
 * Hosts the view for a BOM's values, building its view model from the BOM model, an edit flag that
 * defaults to true, and an optional prototype and database context.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.Styles.Components.Grids;
using ERP.Core.ViewModels.Boms;
using ERP.Database;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Boms
{
    /// <summary>
    /// Logica di interazione per BomDetailBctValues.xaml
    /// </summary>
    public partial class BomDetailBctValues : UserControl
    {
        public BomDetailBctValues(
            BomModel bomModel,
            bool canBeModified = true,
            Prototype prototype = null,
            ErpDatabaseContainer dbContext = null)
        {
            // DataContext is assigned before InitializeComponent, so the loaded elements inherit
            // the view model from the start.
            DataContext = new BomDetailBctValuesViewModel(bomModel, canBeModified, prototype, dbContext);

            InitializeComponent();
        }
    }
}
