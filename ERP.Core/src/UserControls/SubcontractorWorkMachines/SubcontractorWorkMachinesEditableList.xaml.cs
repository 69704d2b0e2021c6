using System.Windows;
using System.Windows.Controls;

// ReSharper disable once CheckNamespace
namespace ERP.Core.UserControls.SubcontractorWorkMachines
{
    /// <summary>
    /// Interaction logic for SubcontractorWorkMachinesEditableList.xaml
    /// </summary>
    public partial class SubcontractorWorkMachinesEditableList : DynaUserControl
    {
        #region Constructors

        public SubcontractorWorkMachinesEditableList()
        {
            // DataContext is not set here; it comes from XAML or is inherited from the control
            // that hosts this list.
            InitializeComponent();
        }

        #endregion Constructors
    }
}
