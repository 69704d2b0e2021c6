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
    /// Interaction logic for ToolAdd.xaml
    /// </summary>
    public partial class ToolAdd : UserControl, DynaUserControl
    {
        public ToolAdd()
        {
            InitializeComponent();
        }
    }
}
