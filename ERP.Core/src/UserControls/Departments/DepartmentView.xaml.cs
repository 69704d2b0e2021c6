/*
 * Department view code-behind whose constructor only loads the markup, so its DataContext comes
 * from the markup or is inherited from the parent.
 */
using System.Windows;
using System.Windows.Controls;
 
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.Departments
{
    /// <summary>
    ///     Lógica de interacción para DepartmentView.xaml
    /// </summary>
    public partial class DepartmentView : System.Windows.Controls.UserControl ,DynaUserControl
    {
        public DepartmentView()
        {
            InitializeComponent();
        }
    }
}
