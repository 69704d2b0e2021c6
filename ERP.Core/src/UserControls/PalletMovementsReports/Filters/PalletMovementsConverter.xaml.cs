/*
 * Creates a PalletMovementsConverterViewModel as the data context before loading the XAML, so the
 * markup's bindings start out against it.
 */
using ERP.Core.ViewModels.PalletMovements;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.PalletMovementsReports.Filters
{
    public partial class PalletMovementsConverter : UserControl
    {
        public PalletMovementsConverter()
        {
            this.DataContext = new PalletMovementsConverterViewModel();
            InitializeComponent();
        }
    }
}
