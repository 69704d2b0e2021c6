/*
 * Shows the editable FEFCO box expression list and sets no DataContext, so it binds to what its
 * parent provides.
 */
using System.Windows;
using System.Windows.Controls;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.FefcoBoxExpressions
{
    public partial class FefcoBoxExpressionsEditableList : UserControl, DynaUserControl
    {
        public FefcoBoxExpressionsEditableList()
        {
            InitializeComponent();
        }
    }
}
