/*
 * Code-behind for the sales finals viewer; it can only be built for one product transaction row
 * id, which is passed to SalesFinalsViewerViewModel before the XAML loads.
 */
using ERP.Core.ViewModels.Finals;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Finals
{
    /// <summary>
    /// Logica di interazione per SalesFinalsViewer.xaml
    /// </summary>
    public partial class SalesFinalsViewer : UserControl
    {
        public SalesFinalsViewer(int productTransactionRowId)
        {
            this.DataContext = new SalesFinalsViewerViewModel(productTransactionRowId); ;
            
            InitializeComponent();
        }
    }
}
