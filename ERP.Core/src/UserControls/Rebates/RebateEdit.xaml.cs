/*
 * Code-behind for the rebate edit form. The view model receives null and the rebate id, and the
 * control binds to that view model.
 */
using ERP.Core.ViewModels;
using ERP.Database;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Rebates
{
    /// <summary>
    ///     Interaction logic for RebateEdit.xaml
    /// </summary>
    public partial class RebateEdit : UserControl
    {

        public RebateEdit(int rebateId)
        {
            DataContext = new RebateEditViewModel(null, rebateId);
            InitializeComponent();
        }
    }
}
