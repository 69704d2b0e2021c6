/*
 * Code-behind for a control that adds a solution: the second constructor hands the solutions list
 * view model and the new model to an add view model, which becomes the data context.
 */
using System.Windows.Controls;
using System.Windows.Markup;
using ERP.Core.Models;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.Solutions
{
    public partial class SolutionAdd : DynaUserControl
    {
        #region Constructors

        public SolutionAdd()
        {
            InitializeComponent();
        }

        public SolutionAdd(SolutionsEditableListViewModel editableListViewModel, SolutionModel model)
        {
            DataContext = new SolutionAddViewModel(editableListViewModel, model);
            InitializeComponent();
        }

        #endregion
    }
}
