/*
 * Code-behind for the solutions editable list, whose only constructor creates its own list view
 * model, passing true, before loading the XAML.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.Solutions
{
    public partial class SolutionsEditableList : DynaUserControl
    {
        #region Constructors

        public SolutionsEditableList()
        {
            DataContext = new SolutionsEditableListViewModel(true);
            InitializeComponent();
        }

        #endregion
    }
}
