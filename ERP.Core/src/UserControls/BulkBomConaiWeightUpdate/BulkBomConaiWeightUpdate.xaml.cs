/*
 * WPF control that creates its own view model and sets it as DataContext before its XAML markup
 * loads.
 */
using System.Windows.Controls;
using ERP.Core.ViewModels.BulkBomConaiWeightUpdate;

namespace ERP.Core.UserControls.BulkBomConaiWeightUpdate
{
    public partial class BulkBomConaiWeightUpdate : UserControl
    {
        public BulkBomConaiWeightUpdate()
        {
            DataContext = new BulkBomConaiWeightUpdateViewModel();
            InitializeComponent();
        }
    }
}
