/*
 * Only loads its XAML and marks itself as a DynaUserControl; its constructor sets no data context.
 */
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Tools
{
    /// <summary>
    /// Interaction logic for ToolEdit.xaml
    /// </summary>
    public partial class ToolEdit : UserControl, DynaUserControl
    {
        public ToolEdit()
        {
            InitializeComponent();
        }
    }
}
