/*
 * Score list for a BOM that forwards two XAML-wired events to its view model, which must be a
 * VerticalBomScoreTypesInnerEditableListViewModel.
 */
namespace ERP.Core.UserControls.Boms.BomDetails.BomScores {

    #region Usings

    using System.Windows.Input;
    using System.Windows.Controls;
    using ViewModels.BomScoreTypes;

    #endregion

    /// <summary>
    ///     Logica di interazione per VerticalScores.xaml
    /// </summary>
    public partial class VerticalScores : UserControl, DynaUserControl {
        #region Constructors

        public VerticalScores() {
            InitializeComponent();
        }

        #endregion

        #region Methods

        /// <summary>
        /// On a keyboard focus change, asks the view model to recompute the scores' displayed
        /// values.
        /// </summary>
        private void UpdateVerticalScoreSum(object sender,
            KeyboardFocusChangedEventArgs e) {
            (DataContext as VerticalBomScoreTypesInnerEditableListViewModel)
                .CalculateScoresVisualValue(false);
        }

        /// <summary>
        /// Only the Return key adds a score, passing null to Add; every other key is ignored.
        /// </summary>
        private void AddScore(object sender,
            KeyEventArgs e) {
            switch (e.Key) {
                case Key.Return:
                    (DataContext as VerticalBomScoreTypesInnerEditableListViewModel)
                        .Add(null);
                    break;
            }
        }

        #endregion

    }

}
