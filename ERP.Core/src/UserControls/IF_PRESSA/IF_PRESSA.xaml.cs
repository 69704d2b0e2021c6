/*
 * Code-behind for the IF_PRESSA control, which creates its own IF_PRESSAViewModel with no
 * arguments.
 */
using System.Windows.Controls;
using ERP.Core.ViewModels.IF_PRESSA;

namespace ERP.Core.UserControls.IF_PRESSA;

public partial class IF_PRESSA : UserControl
{
    public IF_PRESSA()
    {
        DataContext = new IF_PRESSAViewModel();
        InitializeComponent();
    }
}
