/*
 * Backs a window in which the user picks a cost center. Picking one passes its Id to the callback
 * given by the caller and then closes the window. SelectItemCommand receives the chosen row as its
 * parameter, and CostCentersSelectorItem holds the data the window binds to.
 */
using ERP.Core.Interfaces;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Database.Views;
using System;

namespace ERP.Core.ViewModels.CostCenters
{
    public class CostCenterSelectorViewModel: BaseViewModel
    {
        #region Properties
        private DelegateCommand _selectItemCommand;
        private Action<int> _updateAction;
        private CostCentersSelectorItem _costCentersSelectorItem;

        #endregion Properties

        #region Commands
        /// <summary>
        /// Created on first read and reused after that. The parameter is cast with as, so anything
        /// that is not a CostCenter becomes null and SelectItem ignores it.
        /// </summary>
        public DelegateCommand SelectItemCommand
        {
            get
            {
                if (_selectItemCommand == null)
                    _selectItemCommand = new DelegateCommand(param => SelectItem(param as CostCenter));

                return _selectItemCommand;
            }
        }

        /// <summary>
        /// If nothing was assigned, or null was assigned, the first read creates an empty
        /// CostCentersSelectorItem, so bindings never get null.
        /// </summary>
        public CostCentersSelectorItem CostCentersSelectorItem
        {
            get
            {
                if (_costCentersSelectorItem == null)
                    _costCentersSelectorItem = new CostCentersSelectorItem();
                return _costCentersSelectorItem;
            }
            set
            {
                _costCentersSelectorItem = value;
                NotifyPropertyChanged(nameof(CostCentersSelectorItem));
            }
        }

        #endregion Commands

        #region Constructor

        public CostCenterSelectorViewModel(CostCentersSelectorItem costCentersSelectorItem, Action<int> updateAction) : base(true)
        {
            // Stored for SelectItem, which calls it with the chosen cost center's Id.
            _updateAction = updateAction;
            CostCentersSelectorItem = costCentersSelectorItem;
        }

        #endregion Constructor

        /// <summary>
        /// A null selection does nothing and the window stays open. Otherwise the callback gets the
        /// Id before Window.Close runs, so the caller has the value by the time the window goes
        /// away.
        /// </summary>
        private void SelectItem(CostCenter selecteditem)
        {
            if (selecteditem != null)
            {
                _updateAction(selecteditem.Id);
                Window.Close();
            }
        }
    }
}
