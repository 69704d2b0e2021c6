/*
 * Code-behind that gives the control its own new PopulateSK1ValuesViewModel and then loads the
 * XAML markup that binds to it.
 */
using System.Windows;
using System.Windows.Controls;
using ERP.Core.ViewModels.PopulateSK1Values;

namespace ERP.Core.UserControls.PopulateSK1Values
{
    /// <summary>
    /// Interaction logic for PopulateSK1Values.xaml
    /// </summary>
    public partial class PopulateSK1Values : UserControl
    {
        #region Constructors

        public PopulateSK1Values()
        {
            // Assigned before InitializeComponent so the markup's bindings resolve against this
            // view model from their first evaluation.
            DataContext = new PopulateSK1ValuesViewModel();

            InitializeComponent();
        }

        #endregion Constructors
    }
}
