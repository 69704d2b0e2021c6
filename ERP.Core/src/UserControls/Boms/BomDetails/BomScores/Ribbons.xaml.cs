/*
 * Code-behind that forwards editing events from the XAML to the ribbon score list view model held
 * in DataContext. A change to a maximum or to a score type selection makes that view model
 * recompute the scores' visual values, and pressing Return adds a new ribbon score.
 */
using ERP.Core.ViewModels.BomScoreTypes;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ERP.Core.UserControls.Boms.BomDetails.BomScores
{
    /// <summary>
    /// Logica di interazione per Ribbons.xaml
    /// </summary>
    public partial class Ribbons : DynaUserControl
    {
        public Ribbons()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Wired to a routed event in the XAML; it uses the parameterless recompute overload.
        /// </summary>
        private void UpdateRibbonScoreMax(object sender, RoutedEventArgs e)
        {
            (this.DataContext as RibbonBomScoreTypesInnerEditableListViewModel).CalculateScoresVisualValue();
        }
        private void UpdateRibbonScoreType(object sender, SelectionChangedEventArgs e)
        {
            (this.DataContext as RibbonBomScoreTypesInnerEditableListViewModel).CalculateScoresVisualValue();
        }

        /// <summary>
        /// Only Return triggers Add, with null as its argument; any other key is ignored here.
        /// </summary>
        private void AddScore(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                (this.DataContext as RibbonBomScoreTypesInnerEditableListViewModel).Add(null);
            }
        }
    }
}
