/*
 * Extends the advanced filter for the container list with a supplier search and a deposit picker.
 * Both are created on first access. The deposit list is read once, through a short-lived context
 * on the selected connection string, and is then kept for the life of the view model, so deposits
 * added or deleted later do not show until a new filter is created.
 */
using ERP.Core.Interfaces;
using ERP.Database;
using ERP.Database.Views;
using ERP.Domain;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Entity;
using System.Linq;


namespace ERP.Core.ViewModels.ContainersView
{
    public class ContainersViewAdvancedFilterViewModel : BaseViewAdvancedFilterViewModel<ContainerItem>
    {
        #region Private

        private SuppliersSearchListViewModel _suppliersSearchListViewModel;
        private Dictionary<int, string> _depositsComboItems;

        #endregion

        #region Public

        public SuppliersSearchListViewModel SuppliersSearchListViewModel
        {
            get
            {
                // The search view model is built with this filter's Window the first time it is
                // read; the setter can replace it.
                if (_suppliersSearchListViewModel == null) { _suppliersSearchListViewModel = new SuppliersSearchListViewModel(Window); }
                return _suppliersSearchListViewModel;
            }
            set => _suppliersSearchListViewModel = value;
        }

        public Dictionary<int, string> DepositsComboItems
        {
            get
            {
                if (_depositsComboItems == null)
                {
                    using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Only deposits that are not deleted are included. Each is keyed by Id and
                        // shown as "Code - Description", so the picker's value is the deposit Id.
                        _depositsComboItems = dbContext.Deposits.Where(x => !x.IsDeleted).ToDictionary(x => x.Id, x => x.Code + " - " + x.Description);
                    }
                }
                return _depositsComboItems;
            }
        }

        #endregion

        #region Methods

        public ContainersViewAdvancedFilterViewModel(BaseViewFilterViewModel<ContainerItem> filterViewModel) : base(filterViewModel)
        {
            
        }

        #endregion
    }
}
