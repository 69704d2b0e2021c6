/*
 * Creates a FinishedGoodOrderTransfersViewModel with no arguments for each instance and sets it as
 * the data context before the XAML loads, so the host has nothing to pass in.
 */
using System.Windows;
using System.Windows.Controls;
using ERP.Core.Interfaces;
using ERP.Core.ViewModels;
using MaterialDesignThemes.Wpf;

namespace ERP.Core.UserControls.OrderTransfers
{
    /// <summary>
    /// Logica di interazione per FinishedGoodOrderTransfers.xaml
    /// </summary>
    public partial class FinishedGoodOrderTransfers : UserControl, DynaUserControl
    {
        public FinishedGoodOrderTransfers()
        {
            DataContext = new FinishedGoodOrderTransfersViewModel();
            InitializeComponent();
        }
    }
}
