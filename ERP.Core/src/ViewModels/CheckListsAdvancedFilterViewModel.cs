/*
 * Advanced-filter view model for check lists that supplies the lists behind its filter controls: a
 * machines list built without pagination, and the "CheckListTypes" combo item list with "Name" as
 * its second argument. Both are created on first read and can be replaced through their setters. A
 * MachineId change reported to onEntityPropertyChanged raises a notification for
 * MachineSectionsEditableListViewModel, so bindings re-read the section list.
 */
using System.ComponentModel;
using ERP.Core.Models;
using ERP.Core.UserControls;
using ERP.Database;

namespace ERP.Core.ViewModels
{
    public class CheckListsAdvancedFilterViewModel : BaseAdvancedFilterViewModel<CheckListModel, CheckList>
    {
        private MachinesEditableListViewModel _machinesEditableListViewModel { get; set; }

        public MachinesEditableListViewModel MachinesEditableListViewModel
        {
            get
            {
                if (_machinesEditableListViewModel == null)
                {
                    // Pagination is turned off so the machine picker has every machine available
                    // rather than one page.
                    _machinesEditableListViewModel = new MachinesEditableListViewModel(shouldPaginate: false);
                }

                return _machinesEditableListViewModel;
            }

            set
            {
                _machinesEditableListViewModel = value;
            }
        }

        private ComboBoxItemsListViewModel _checkListTypesComboBoxViewModel;

        public ComboBoxItemsListViewModel CheckListTypesComboBoxViewModel
        {
            get
            {
                if (_checkListTypesComboBoxViewModel == null)
                {
                    _checkListTypesComboBoxViewModel = new ComboBoxItemsListViewModel("CheckListTypes", "Name");
                }

                return _checkListTypesComboBoxViewModel;
            }
            set
            {
                _checkListTypesComboBoxViewModel = value;
                NotifyPropertyChanged(nameof(CheckListTypesComboBoxViewModel));
            }
        }

        /// <summary>
        /// Overridden with an empty body, so a culture change triggers no refresh in this filter.
        /// </summary>
        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, PropertyChangedEventArgs args)
        {

        }

        protected void onEntityPropertyChanged(object target, PropertyChangedEventArgs e)
        {
            // Only MachineId changes matter here; every other property name is ignored.
            if (e.PropertyName == "MachineId")
            {
                NotifyPropertyChanged(nameof(MachineSectionsEditableListViewModel));
            }
        }
    }
}
