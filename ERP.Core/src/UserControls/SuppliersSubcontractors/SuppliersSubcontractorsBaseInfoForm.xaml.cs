/*
 * Base information form for suppliers and subcontractors; it only loads the XAML and inherits its
 * DataContext.
 */
using System.Windows.Controls;

namespace ERP.Core.UserControls.SuppliersSubcontractors
{
    /// <summary>
    /// Interaction logic for SuppliersSubcontractorsBaseInfoForm.xaml
    /// </summary>
    public partial class SuppliersSubcontractorsBaseInfoForm : UserControl
    {
        public SuppliersSubcontractorsBaseInfoForm()
        {
            InitializeComponent();
        }
    }
}
