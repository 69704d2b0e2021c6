/*
 * Code-behind for the rebate add form. Its view model is built from the given rebate model, with
 * null as the first constructor argument.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Rebates
{
    /// <summary>
    ///     Interaction logic for RebateAdd.xaml
    /// </summary>
    public partial class RebateAdd : UserControl
    {

        public RebateAdd(RebateModel rebateModel)
        {
            DataContext = new RebateAddViewModel(null, rebateModel);
            InitializeComponent();
        }
    }
}
