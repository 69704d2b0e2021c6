/*
 * Code-behind for the contracts search list that only loads its markup. It sets no data context,
 * so bindings depend on one set elsewhere.
 */
using System.Windows.Controls;
using DocumentFormat.OpenXml.Office2010.ExcelAc;
using ERP.Core.ViewModels;
using Application = System.Windows.Application;

namespace ERP.Core.UserControls.Contracts
{
    public partial class ContractsSearchList : System.Windows.Controls.UserControl, DynaUserControl
    {
        public ContractsSearchList()
        {
            InitializeComponent();
        }
    }
}
