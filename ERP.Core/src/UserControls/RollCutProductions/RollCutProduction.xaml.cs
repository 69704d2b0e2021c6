/*
 * Roll cut production screen whose view model is created before the layout loads. Two filter
 * handlers split the same result rows into those with a program number and those without. They are
 * presumably attached to separate collection view sources in XAML.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using ERP.Core.ViewModels.RollCutProductions;
using ERP.Core.ViewModels;
using ERP.Core.UserControls.Styles.Components;
using ERP.Core.UserControls.Styles.Components.Grids;
using ERP.Database;

namespace ERP.Core.UserControls.RollCutProductions
{
    /// <summary>
    /// Interaction logic for RollCutProduction.xaml
    /// </summary>
    public partial class RollCutProduction : DynaUserControl
    {
      #region Constructors

      public RollCutProduction()
      {
         DataContext = new RollCutProductionViewModel();

         InitializeComponent();
      }

      #endregion Constructors

      /// <summary>
      /// Accepts only rows whose ProgramNumber is set. The item is cast directly, so an item of any
      /// other type throws instead of being rejected.
      /// </summary>
      private void GetItemsWithProgramNumber(object sender, FilterEventArgs e)
      {
         var item = (GetRollCutProductionProgramNumberPerOrderResult)e.Item;
         if (item.ProgramNumber != null)
            e.Accepted = true;
         else
            e.Accepted = false;
      }

      /// <summary>
      /// Exact complement of GetItemsWithProgramNumber: a row with a null ProgramNumber is
      /// accepted, and every other row is rejected.
      /// </summary>
      private void GetItemsWithoutProgramNumber(object sender, FilterEventArgs e)
      {
         var item = (GetRollCutProductionProgramNumberPerOrderResult)e.Item;
         if (item.ProgramNumber == null)
            e.Accepted = true;
         else
            e.Accepted = false;
      }
   }
}
