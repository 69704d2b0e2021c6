/*
 * Edits one sheets-order row inside the inner editable rows list, sharing that list's database
 * context. The constructor takes the row from the list's FatherCollection when it is there,
 * otherwise it builds the model from the id and the context. For rows that are not new it also
 * attaches the sales order row. Saving is allowed only outside view mode and when validation
 * passes. Save and Cancel both close the editor by clearing the list's CurrentContent.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Core.ViewModels.SheetsOrderRows;
using System;
using System.Linq;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// The editor of a saved row of a sheets order, shown inside the order's rows list when a row
    /// is selected: the row and its sales row are read in the list's context, saved by Save.
    /// </summary>
    public class SheetsOrderRowEditViewModel : BaseViewModel
    {
        #region Properties

        public DynaSheetsOrderRowModel Model { get; set; }

        public DynaSheetsOrderModel SheetsOrderModel { get; set; }

        public SheetsOrderRowsInnerEditableListViewModel EditableListViewModel { get; set; }

        public bool IsView { get; set; }

        private readonly Action _refreshCustomerRisk;

        private DelegateCommand _saveCommand;
        public DelegateCommand SaveCommand => _saveCommand ??= new DelegateCommand(param => Save(), param => CanSave());

        private DelegateCommand _cancelCommand;
        public DelegateCommand CancelCommand => _cancelCommand ??= new DelegateCommand(param => Cancel());

        #endregion

        #region Constructor

        public SheetsOrderRowEditViewModel(SheetsOrderRowsInnerEditableListViewModel editableListViewModel, int sheetsOrderRowId, DynaSheetsOrderModel sheetsOrderModel, Action refreshCustomerRisk, bool isView = false) : base(true)
        {
            EditableListViewModel = editableListViewModel;
            SheetsOrderModel = sheetsOrderModel;
            // Reusing the list's context keeps this row's reads and its save in the same context
            // as FatherCollection.
            DbContext = editableListViewModel.DbContext;
            _refreshCustomerRisk = refreshCustomerRisk;
            IsView = isView;

            var entity = editableListViewModel.FatherCollection.FirstOrDefault(x => x.Id == sheetsOrderRowId);
            // An entity already held by the list is wrapped, so edits land on that instance.
            Model = entity != null ? new DynaSheetsOrderRowModel(entity) : new DynaSheetsOrderRowModel(sheetsOrderRowId, DbContext);
            // A new row has no stored sales row to read, so only saved rows load one here.
            if (Model.SalesOrderRow == null && !Model.Entity.IsNew)
                Model.SalesOrderRow = Model.GetSalesOrderRow(DbContext);
        }

        #endregion

        #region Methods

        public bool CanSave()
        {
            if (IsView)
                return false;
            // Validate runs each time the command is queried, so the enabled state follows the
            // current errors.
            Model.Validate();
            return !Model.HasErrors;
        }

        /// <summary>
        /// Saves the row with its sales row, then closes the editor.
        /// </summary>
        public void Save()
        {
            Model.Save(DbContext);
            // The callback is optional and is skipped when null.
            _refreshCustomerRisk?.Invoke();
            EditableListViewModel.CurrentContent = null;
            // ModelsList is notified after the editor closes, so the list shows the saved values.
            EditableListViewModel.NotifyPropertyChanged(nameof(EditableListViewModel.ModelsList));
        }

        public void Cancel()
        {
            EditableListViewModel.CurrentContent = null;
        }

        #endregion
    }
}
