/*
 * Code-behind for the estimates control. It loads its markup and relies on the data context
 * supplied by its parent.
 */
using System.Windows.Controls;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.DynaEstimates.Estimates
{
    /// <summary>
    /// Interaction logic for Estimates.xaml
    /// </summary>
    public partial class Estimates : UserControl
    {
        public Estimates()
        {
            InitializeComponent();
        }
    }
}
