/*
 * Code-behind for the rebate product category editable list. It derives from DynaUserControl, and
 * its only constructor loads the XAML layout without assigning a data context.
 */
using System.Windows;
using System.Windows.Controls;
using ERP.Core.ViewModels;
using ERP.Core.Windows;
using ERP.Core.UserControls.Styles.Components;
using ERP.Database;

namespace ERP.Core.UserControls.RebateProductCategories
{
    /// <summary>
    /// Interaction logic for RebateProductCategoriesEditableList.xaml
    /// </summary>
    public partial class RebateProductCategoriesEditableList : DynaUserControl
   {
      #region Constructors

      public RebateProductCategoriesEditableList()
      {
         InitializeComponent();
      }

      #endregion Constructors
   }
}
