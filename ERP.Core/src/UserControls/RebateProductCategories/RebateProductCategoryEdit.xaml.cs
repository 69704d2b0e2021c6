/*
 * Code-behind for the form that edits a rebate product category. It mirrors the add form: one
 * constructor only loads the layout. The other builds an edit view model from the parent inner
 * editable list view model and the entity being edited.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.Styles.Components;
using ERP.Core.ViewModels;
using ERP.Database;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.RebateProductCategories
{
    /// <summary>
    /// Interaction logic for RebateProductCategoryEdit.xaml
    /// </summary>
    public partial class RebateProductCategoryEdit : DynaUserControl
    {
      #region Constructors

      public RebateProductCategoryEdit()
      {
         InitializeComponent();
      }

        public RebateProductCategoryEdit(BaseInnerEditableListViewModel<RebateProductCategoryModel, RebateProductCategory> innerEditableListViewModel, RebateProductCategoryModel entityModel)
        {
            // The edit view model is assigned before InitializeComponent, so the bindings find it
            // on their first evaluation.
            DataContext = new ViewModels.RebateProductCategoryEditViewModel(innerEditableListViewModel, entityModel);
            InitializeComponent();
        }

      #endregion Constructors
   }
}
