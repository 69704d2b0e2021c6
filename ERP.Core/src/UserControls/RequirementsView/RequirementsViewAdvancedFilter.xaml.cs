/*
 * Advanced filter form for requirements. One constructor only loads the layout. The other builds
 * the filter's view model from the search view model, the requirement list type and an optional
 * list of product types, then loads the layout.
 */
using ERP.Core.UserControls.Styles.Components;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.RequirementsViews;
using ERP.Database.Views;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.RequirementsView
{
   /// <summary>
   /// Interaction logic for RequirementsViewAdvancedFilter.xaml
   /// </summary>
   public partial class RequirementsViewAdvancedFilter : DynaUserControl
   {
        public RequirementsViewAdvancedFilter()
        {
            InitializeComponent();
        }

        public RequirementsViewAdvancedFilter(BaseViewFilterViewModel<RequirementItem> searchViewModel, Models.RequirementListTypeEnum requirementListTypeEnum, List<int> productTypes = null)
        {
            // The search view model is cast with as, so a filter of any other type reaches the new
            // view model as null. productTypes is null when omitted.
            DataContext = new RequirementsViewAdvancedFilterViewModel(searchViewModel as RequirementsViewFilterViewModel, requirementListTypeEnum, productTypes);
            InitializeComponent();
        }
   }
}
