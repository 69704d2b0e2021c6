using ERP.Core.UserControls.Styles.Components.Grids;
using ERP.Core.Utils;
using ERP.Core.ViewModels.SubContractorStatusReport;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.SubContractorStatusReport
{
    /// <summary>
    /// Logica di interazione per SubContractorStatusReportList.xaml
    /// </summary>
    public partial class SubContractorStatusReportList : UserControl
    {
        public SubContractorStatusReportList()
        {
            // No DataContext is set here, so each row binds to the item the parent list supplies.
            InitializeComponent();
        }

      

        /// <summary>
        /// Ottimizzazione del carico dele informazioni. Viene fatto dopo aver aperto il popup (per non influire sulle performace di caricamento di tutta la lista) e riferito solo alla singola riga
        /// </summary>
        private void PopupBox_Opened(object sender, RoutedEventArgs e)
        {
            if (sender != null)
            {
                // The popup's DataContext is the row item it was opened from.
                var item = (sender as MaterialDesignThemes.Wpf.PopupBox).DataContext as SubContractorPurchaseOrderRowStatusItem;
                // Opening the same row's popup again runs the load again.
                item.RunLoadMovements();
            }
        }
    }
}
