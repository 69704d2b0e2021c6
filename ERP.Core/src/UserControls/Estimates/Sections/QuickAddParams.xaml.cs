/*
 * Hosts the quick-add parameters view and sets no DataContext, so it inherits one from its parent.
 */
using ERP.Domain.Estimates;
using ERP.Core.ViewModels.Estimates;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Estimates.Sections
{
    public partial class QuickAddParams : UserControl
    {
        public QuickAddParams()
        {
            InitializeComponent();
        }
    }
}
