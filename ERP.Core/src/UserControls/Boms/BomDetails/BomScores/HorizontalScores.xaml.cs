/*
 * Code-behind that forwards events to the horizontal score list view model held in DataContext: a
 * keyboard focus change recomputes the scores' visual values, and pressing Return adds a score.
 */
using ERP.Core.ViewModels.BomScoreTypes;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ERP.Core.UserControls.Boms.BomDetails.BomScores
{
    /// <summary>
    /// Logica di interazione per HorizontalScores.xaml
    /// </summary>
    public partial class HorizontalScores : DynaUserControl
    {
        public HorizontalScores()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Passes false to CalculateScoresVisualValue, whereas the cutting and ribbon score
        /// controls here call it without arguments.
        /// </summary>
        private void UpdateHorizontalScoreSum(object sender, KeyboardFocusChangedEventArgs e)
        {
            (this.DataContext as HorizontalBomScoreTypesInnerEditableListViewModel).CalculateScoresVisualValue(false);
        }
        
        /// <summary>
        /// Only Return triggers Add, with null passed straight through.
        /// </summary>
        private void AddScore(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                (this.DataContext as HorizontalBomScoreTypesInnerEditableListViewModel).Add(null);
            }
        }
    }
}
