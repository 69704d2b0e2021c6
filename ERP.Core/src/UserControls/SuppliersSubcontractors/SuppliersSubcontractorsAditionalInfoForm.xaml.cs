/*
 * Additional information form for suppliers and subcontractors; it only loads the XAML and
 * inherits its DataContext.
 */
using System.Windows.Controls;

namespace ERP.Core.UserControls.SuppliersSubcontractors
{
    /// <summary>
    /// Interaction logic for SuppliersSubcontractorsAditionalInfoForm.xaml
    /// </summary>
    public partial class SuppliersSubcontractorsAditionalInfoForm : UserControl
    {
        public SuppliersSubcontractorsAditionalInfoForm()
        {
            InitializeComponent();
        }
    }
}
