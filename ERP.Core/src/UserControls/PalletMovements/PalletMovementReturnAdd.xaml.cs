/*
 * Code-behind for a pallet movement return entry control that moves the focus scope between the
 * ProductTransactions area and the row list. The constructor hands the control itself to its view
 * model before loading markup. When the row collection changes, an empty list makes
 * ProductTransactions the focus scope, while a non-empty one makes the list the scope and selects
 * its first row. The two public methods apply the same choices on demand, and selecting the first
 * row triggers a request to move focus onward.
 */
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ERP.Core.ViewModels;
using ERP.Database;

namespace ERP.Core.UserControls.PalletMovements
{
    public partial class PalletMovementReturnAdd : UserControl
    {
        #region Constructors

        public PalletMovementReturnAdd()
        {
            // The view model gets this control before InitializeComponent runs, so named elements
            // such as PalletMovementModelsList are still null during the view model's constructor.
            DataContext = new PalletMovementReturnAddViewModel(this);
            InitializeComponent();
        }

        #endregion

        #region EventHandlers

        private void PalletMovementModelsListCollectionChanged(object sender, NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs)
        {
            // With no rows there is nothing to select, so the scope goes to ProductTransactions;
            // otherwise Items[0] exists, because Count is at least 1.
            if (PalletMovementModelsList.Items.Count == 0)
                FocusManager.SetIsFocusScope(ProductTransactions, true);
            else
            {
                FocusManager.SetIsFocusScope(PalletMovementModelsList, true);
                // Selecting row 0 raises SelectionChanged with SelectedIndex 0, which asks focus
                // to move to the next element.
                PalletMovementModelsList.SelectedItem = PalletMovementModelsList.Items[0];
            }
        }

        #endregion

        #region Methods

        public void FocusDocumentNumber()
        {
            // Only marks ProductTransactions as a focus scope; no element is selected.
            FocusManager.SetIsFocusScope(ProductTransactions, true);
        }

        public void FocusFirstRow()
        {
            FocusManager.SetIsFocusScope(PalletMovementModelsList, true);

            // HasItems guards Items[0] against an empty list, where the index would be out of
            // range.
            if (PalletMovementModelsList.HasItems)
                PalletMovementModelsList.SelectedItem = PalletMovementModelsList.Items[0];
        }

        #endregion

        private void PalletMovementModelsList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Only index 0 triggers the move, so picking row 2, for example, leaves focus alone.
            // Wrapped lets the traversal continue from the start when the list is the last element
            // in tab order.
            if (PalletMovementModelsList.SelectedIndex == 0)
                ((ListView)sender).MoveFocus(new TraversalRequest(FocusNavigationDirection.Next) { Wrapped = true });
        }
    }
}
