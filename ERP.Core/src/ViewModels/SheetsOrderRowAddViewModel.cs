using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Core.ViewModels.SheetsOrderRows;
using ERP.Database;
using ERP.Domain.Components;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// The editor of a new row of a sheets order, shown inside the order's rows list: the row is
    /// set up for its order when the editor opens, put on the order by Save and dropped by Cancel.
    /// </summary>
    public class SheetsOrderRowAddViewModel : BaseViewModel
    {
        #region Properties

        public DynaSheetsOrderRowModel Model { get; set; }

        public DynaSheetsOrderModel SheetsOrderModel { get; set; }

        public SheetsOrderRowsInnerEditableListViewModel EditableListViewModel { get; set; }

        private readonly Action _refreshCustomerRisk;

        private DelegateCommand _saveCommand;
        public DelegateCommand SaveCommand => _saveCommand ??= new DelegateCommand(param => Save(), param => CanSave());

        private DelegateCommand _cancelCommand;
        public DelegateCommand CancelCommand => _cancelCommand ??= new DelegateCommand(param => Cancel());

        #endregion

        #region Constructor

        public SheetsOrderRowAddViewModel(SheetsOrderRowsInnerEditableListViewModel editableListViewModel, DynaSheetsOrderRowModel entityModel, DynaSheetsOrderModel sheetsOrderModel, Action refreshCustomerRisk = null) : base(true)
        {
            EditableListViewModel = editableListViewModel;
            SheetsOrderModel = sheetsOrderModel;
            DbContext = editableListViewModel.DbContext;
            _refreshCustomerRisk = refreshCustomerRisk;
            Model = entityModel;
            if (Model.SalesOrderRow == null)
                Model.Initialize(sheetsOrderModel, DbContext);
        }

        #endregion

        #region Methods

        /// <summary>
        /// The machines that can make sheets of the production quality: those whose available
        /// flutes hold the quality's flute; when no machine lists it, the corrugators that list no
        /// flute at all. No quality: no machine.
        /// </summary>
        public static Expression<Func<Machine, bool>> BuildMachinesExpression(int? productionQualityId, ErpDatabaseContainer dbContext)
        {
            if (productionQualityId.IsNullOrZero())
                return x => false;

            var fluteId = dbContext.Qualities.Where(x => x.Id == productionQualityId).AsNoTracking().Select(x => x.FluteId).FirstOrDefault();
            var machineIds = dbContext.MachinesAvailableFlutes.Where(x => !x.IsDeleted && x.FluteDefinitionId == fluteId).Select(x => x.MachineId).Distinct().ToList();
            if (machineIds.Any())
                return x => machineIds.Contains(x.Id) && !x.IsDeleted;

            var machineGroups = new List<int>
            {
                AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineGroups:Corrugator"),
                AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineGroups:BagsCorrugator"),
                AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineGroups:SingleCorrugator")
            };
            return x => machineGroups.Contains(x.MachineGroupId) && !x.IsDeleted && !x.AvailableFlutes.Any(y => !y.IsDeleted);
        }

        /// <summary>
        /// Sets the row's price from the customer's sheets catalog (after a change of destination
        /// on the order header).
        /// </summary>
        public void _getAndSetPriceFromSheetsCatalog()
        {
            Model.GetAndSetPriceFromSheetsCatalog(SheetsOrderModel.Entity.CustomerId);
        }

        public bool CanSave()
        {
            Model.Validate();
            return !Model.HasErrors;
        }

        /// <summary>
        /// Puts the row and its sales row on the order, saves them when the order is already
        /// stored (a new order saves them with its header), then closes the editor.
        /// </summary>
        public void Save()
        {
            if (!EditableListViewModel.FatherCollection.Contains(Model.Entity))
                EditableListViewModel.FatherCollection.Add(Model.Entity);
            if (!SheetsOrderModel.Entity.SalesOrderRows.Contains(Model.SalesOrderRow))
                SheetsOrderModel.Entity.SalesOrderRows.Add(Model.SalesOrderRow);
            if (!SheetsOrderModel.Entity.IsNew)
                Model.Save(DbContext);
            _refreshCustomerRisk?.Invoke();
            EditableListViewModel.CurrentContent = null;
            EditableListViewModel.NotifyPropertyChanged(nameof(EditableListViewModel.ModelsList));
        }

        public void Cancel()
        {
            EditableListViewModel.CurrentContent = null;
        }

        #endregion
    }
}
