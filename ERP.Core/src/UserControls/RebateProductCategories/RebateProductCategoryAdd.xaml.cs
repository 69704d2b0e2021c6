/*
 * Code-behind for the form that adds a rebate product category. The parameterless constructor only
 * loads the layout. The other constructor wraps the parent list view model and the entity model in
 * an add view model, then loads the layout.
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
    /// Interaction logic for RebateProductCategoryAdd.xaml
    /// </summary>
    public partial class RebateProductCategoryAdd : DynaUserControl
    {
      #region Constructors

      public RebateProductCategoryAdd()
      {
         InitializeComponent();
      }

        public RebateProductCategoryAdd(BaseInnerEditableListViewModel<RebateProductCategoryModel, RebateProductCategory> innerEditableListViewModel, RebateProductCategoryModel entityModel)
        {
            // DataContext is set before InitializeComponent, so the XAML bindings resolve against
            // the add view model as soon as the layout is built.
            DataContext = new ViewModels.RebateProductCategoryAddViewModel(innerEditableListViewModel, entityModel);
            InitializeComponent();
        }

      #endregion Constructors
   }
}
