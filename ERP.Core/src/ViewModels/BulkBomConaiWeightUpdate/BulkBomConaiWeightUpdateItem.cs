/*
 * Wraps one row of the BOMs-with-different-weight query for the grid. It keeps the selection flag
 * and exposes whether the stored CONAI weight equals the calculated weight, both as a bool and as
 * localized text.
 */
using ERP.Database;
using ERP.Database.Views;

namespace ERP.Core.ViewModels.BulkBomConaiWeightUpdate
{
    public class BulkBomConaiWeightUpdateItem : BaseViewItem
    {
        private bool _isSelected;
        public override bool IsSelected { get => _isSelected; set { _isSelected = value; NotifyPropertyChanged(nameof(IsSelected)); } }
        /// <summary>
        /// Writing CalculatedWeight also raises IsWeightMatching, because that value depends on it.
        /// There is no wrapper setter for ConaiWeight, so changes to it raise nothing.
        /// </summary>
        public decimal CalculatedWeight { get => Item.CalculatedWeight; set { Item.CalculatedWeight = value; NotifyPropertyChanged(nameof(CalculatedWeight)); NotifyPropertyChanged(nameof(IsWeightMatching)); } }
        /// <summary>
        /// Decimal equality ignores scale, so 1.50 and 1.5 count as matching.
        /// </summary>
        public bool IsWeightMatching => Item.ConaiWeight == Item.CalculatedWeight;
        /// <summary>
        /// Answers "is it different?": a matching row shows the No text and a differing row shows
        /// Yes.
        /// </summary>
        public string IsWeightDiffrentToString => IsWeightMatching ? App.Resources.GetByKey("Default.Actions.No.Button.Text") : App.Resources.GetByKey("Default.Actions.Yes.Button.Text");
        public GetBomsWithDifferentWeightResult Item { get; set; }

        public BulkBomConaiWeightUpdateItem(GetBomsWithDifferentWeightResult item)
        {
            Item = item;
        }
    }
}
