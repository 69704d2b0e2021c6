/*
 * Code-behind that forwards editing events from the XAML to the cutting vertical score list view
 * model held in DataContext. A change to a maximum or to a score type selection makes that view
 * model recompute the scores' visual values, and pressing Return adds a new score.
 */
using ERP.Core.ViewModels.BomScoreTypes;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ERP.Core.UserControls.Boms.BomDetails.BomScores
{
    /// <summary>
    /// Logica di interazione per CuttingVerticalScores.xaml
    /// </summary>
    public partial class CuttingVerticalScores : DynaUserControl
    {
        public CuttingVerticalScores()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Wired to a routed event in the XAML; it calls the parameterless overload, as the type
        /// selection handler does.
        /// </summary>
        private void UpdateCuttingVerticalScoresMax(object sender, RoutedEventArgs e)
        {
            (this.DataContext as CuttingVerticalBomScoreTypesInnerEditableListViewModel).CalculateScoresVisualValue();
        }
        private void UpdateCuttingVerticalScoresType(object sender, SelectionChangedEventArgs e)
        {
            (this.DataContext as CuttingVerticalBomScoreTypesInnerEditableListViewModel).CalculateScoresVisualValue();
        }

        /// <summary>
        /// Only Return triggers Add, with null as its argument; any other key is ignored here.
        /// </summary>
        private void AddScore(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                (this.DataContext as CuttingVerticalBomScoreTypesInnerEditableListViewModel).Add(null);
            }
        }
    }
}
