/*
 * Drives a three-step wizard (RowsSelection, QuantityEdit, Grouping) whose steps are StepItem
 * entries with lazily built views. Setting SelectedStep ignores null or disabled items, then
 * _setCurrentStep updates which steps may be chosen, drops the views of the steps after the chosen
 * one, and builds the chosen step's view if it has none. Each later step's view model is built
 * from the OutboundProductTransactionItems of the previous step's view model, so rows flow from
 * RowsSelection through QuantityEdit to Grouping. Grouping gets a callback that clears every view
 * and returns to the first step.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ConsignmentStockManager.Steps;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Database.Views;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows;
using ERP.Core.Interfaces;
using Notification.Wpf;
using System.Windows.Controls.Primitives;
using MahApps.Metro.Controls;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;

namespace ERP.Core.ViewModels.ConsignmentStockManager
{
    /// <summary>
    /// One wizard entry: its step key, the lazily built view for that step, and whether the
    /// selector may choose it (true by default).
    /// </summary>
    public class StepItem : BaseViewItem
    {
        public ConsignmentStockManagerStep Key { get; set; }
        private UserControl _content;

        public UserControl Content
        {
            get { return _content; }
            set
            {
                _content = value;
                NotifyPropertyChanged("Content");
            }
        }

        private bool _isEnabled = true;
        public bool IsEnabled
        {
            get { return _isEnabled; }
            set
            {
                _isEnabled = value;
                NotifyPropertyChanged("IsEnabled");
            }
        }


        public StepItem(ConsignmentStockManagerStep key)
        {
            Key = key;
        }
    }

    public class ConsignmentStockManagerViewModel : BaseViewModel
    {
        private List<StepItem> _stepsComboItems;
        public List<StepItem> StepsComboItems
        {
            get
            {
                // Filled once on first read. List order is the step order that _setCurrentStep
                // uses to decide which steps come after the chosen one.
                if (_stepsComboItems == null)
                {
                    _stepsComboItems = new List<StepItem>();
                    _buildStepsComboItems(_stepsComboItems);
                }

                return _stepsComboItems;
            }
        }

        private StepItem _selectedStep;
        public StepItem SelectedStep
        {
            get { return _selectedStep; }
            set
            {
                // A null or disabled choice is not stored, but a change is still announced so the
                // bound selector reads the old value back and reverts.
                if (value == null)
                {
                    NotifyPropertyChanged("SelectedStep");
                    return;
                }

                if (value != null && !value.IsEnabled)
                {
                    NotifyPropertyChanged("SelectedStep");
                    return;
                }

                // Choosing the current step again does nothing, so its view and the following
                // steps are left untouched.
                if (value != _selectedStep)
                {
                    _selectedStep = value;
                    _setCurrentStep(_selectedStep);
                    NotifyPropertyChanged("SelectedStep");
                }
            }
        }

        private void _buildStepsComboItems(List<StepItem> stepsComboItems)
        {
            stepsComboItems.Add(new StepItem(ConsignmentStockManagerStep.RowsSelection));
            stepsComboItems.Add(new StepItem(ConsignmentStockManagerStep.QuantityEdit));
            stepsComboItems.Add(new StepItem(ConsignmentStockManagerStep.Grouping));
        }

        public ConsignmentStockManagerViewModel() : base(true)
        {
            // Selecting the first step builds the RowsSelection view at once. Afterwards
            // QuantityEdit is enabled and Grouping is disabled.
            SelectedStep = StepsComboItems.First();
        }

        /// <summary>
        /// Steps up to and including the chosen one are enabled, the step right after it stays
        /// enabled, and every later step is disabled. All steps after the chosen one lose their
        /// view. For example, choosing RowsSelection leaves QuantityEdit enabled and Grouping
        /// disabled, with both views discarded; choosing QuantityEdit keeps Grouping enabled and
        /// discards only its view.
        /// </summary>
        public async Task _setCurrentStep(StepItem currentConsignmentStockManagerStep)
        {
            bool _canEnableStep = false;
            bool _nextEnable = true;
            bool _isFirstStep = true;
            foreach (StepItem stepItem in StepsComboItems)
            {
                stepItem.IsEnabled = true;

                if (_canEnableStep)
                {
                    if (!_nextEnable)
                        stepItem.IsEnabled = false;

                    _ = stepItem.Content;
                    stepItem.Content = null;

                    _nextEnable = false;
                }

                if (stepItem.Key == currentConsignmentStockManagerStep.Key)
                    _canEnableStep = true;
            }
            // A view kept from an earlier visit is reused, so going back to an earlier step keeps
            // its view model and data.
            if (currentConsignmentStockManagerStep.Content == null)
            {
                switch (currentConsignmentStockManagerStep.Key)
                {
                    case ConsignmentStockManagerStep.RowsSelection:
                        currentConsignmentStockManagerStep.Content = new RowsSelection()
                        {
                            DataContext = new ConsignmentStockManagerRowsSelectionViewModel(),
                        };
                        break;
                    case ConsignmentStockManagerStep.QuantityEdit:
                        // Builds on the row collection of the RowsSelection view model, whose view
                        // was created when that step was selected at construction or after a
                        // reset.
                        var _conmsumerViewModel = StepsComboItems.Where(x => x.Key == ConsignmentStockManagerStep.RowsSelection)
                            .First().Content.DataContext as ConsignmentStockManagerRowsSelectionViewModel;
                        currentConsignmentStockManagerStep.Content = new QuantityEdit()
                        {
                            DataContext = new ConsignmentStockManagerQuantityEditViewModel(_conmsumerViewModel.OutboundProductTransactionItems),
                        };
                        break;
                    case ConsignmentStockManagerStep.Grouping:
                        var _sconmsumerViewModel = (StepsComboItems.Where(x => x.Key == ConsignmentStockManagerStep.QuantityEdit)
                            .First().Content.DataContext as ConsignmentStockManagerQuantityEditViewModel);
                        currentConsignmentStockManagerStep.Content = new Grouping()
                        {
                            DataContext = new ConsignmentStockManagerGroupingViewModel(_sconmsumerViewModel.OutboundProductTransactionItems, () =>
                            {
                                // Reset: every step's view is dropped and the first step is
                                // selected again. Because Grouping is still the current step, this
                                // builds a fresh RowsSelection view.
                                StepsComboItems.ForEach(x => x.Content = null);

                                SelectedStep = StepsComboItems.First();
                            }),
                        };
                        break;
                    default:
                        return;
                }
            }
        }
    }
}
