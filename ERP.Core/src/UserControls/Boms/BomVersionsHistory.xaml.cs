/*
 * Shows the version history of a BOM by creating a view model from the given id and setting it as
 * DataContext before the XAML loads.
 */
using ERP.Core.UserControls.Styles.Components.Grids;
using ERP.Core.ViewModels.Boms;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Boms
{
    /// <summary>
    /// Logica di interazione per BomVersionsHistory.xaml
    /// </summary>
    public partial class BomVersionsHistory : UserControl
    {
        public BomVersionsHistory(int bomId)
        {
            DataContext = new BomVersionsHistoryViewModel(bomId);
            InitializeComponent();
        }
    }
}
