/*
 * Backs the form for editing an existing roll-cut order, which is loaded by id into a fresh
 * RollCutOrderModel at construction. Properties proxy Model.Entity and raise change notifications.
 * The rows list, the customer search and the user and counter combos are created on first read and
 * kept. Deletion depends on the state of the non-deleted rows. Saving calls Model.Save and reports
 * the result on the window, and Dispose unlocks the model and drops the cached children and
 * commands.
 */
using ERP.Core.Interfaces.ViewModels;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.CasesOrders;
using ERP.Core.ViewModels.Base;
using ERP.Core.ViewModels.Customers;
using ERP.Core.ViewModels.ProductionOrderRows;
using ERP.Core.ViewModels.Users;
using ERP.Core.ViewModels.RollCutProductionOrderRows;
using ERP.Database;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels.RollCutOrders
{
    public class RollCutOrderEditViewModel: BaseEditViewModel<RollCutOrderModel, Order>
    {
        #region Inner ViewModels

        private RollCutProductionOrderRowsInnerEditableListViewModel _rollCutProductionOrderRowsInnerEditableListViewModel;
        private CustomersSearchListViewModel _customersSearchListViewModel;
        private Dictionary<int, string> _userComboItems;
        private Dictionary<int, string> _countersComboItems;

        #endregion

        #region Properties

        public int CustomerId { get => Model.Entity.CustomerId;
            // Stores the new id on the entity before sending the note ids from
            // Model.GetInheritedNotes(false) to NotificationAlertManager with the entity name,
            // "Customer" and "WindowArea", and only then raises the change.
            set
            {
                Model.Entity.CustomerId = value;
                Domain.Components.NotificationAlert.NotificationAlertManager.SendMany(Model.GetInheritedNotes(false).Select(x => x.Id).ToList(), Model.EntityName, "Customer", "WindowArea");
                NotifyPropertyChanged(nameof(CustomerId));
            } }
        public RollCutProductionOrderRowsInnerEditableListViewModel RollCutProductionOrderRowsInnerEditableListViewModel
        {
            get
            {
                if (_rollCutProductionOrderRowsInnerEditableListViewModel == null)
                {
                    // Wraps the entity's ProductionOrderRows, which the constructor asked to load
                    // with their routings, using this view model's DbContext and model; it is
                    // built once and reused.
                    _rollCutProductionOrderRowsInnerEditableListViewModel = new RollCutProductionOrderRowsInnerEditableListViewModel(Model.Entity.ProductionOrderRows, DbContext,  Model);
                }
                return _rollCutProductionOrderRowsInnerEditableListViewModel;
            }
        }
        public DateTime OrderDate { get => Model.Entity.Date;
            set
            {
                Model.Entity.Date = value;
                NotifyPropertyChanged(nameof(OrderDate));
            }
        }
        public CustomersSearchListViewModel CustomersSearchListViewModel
        {
            get
            {
                if (_customersSearchListViewModel == null)
                {
                    // Takes the customer id current at first access; a later CustomerId change
                    // does not rebuild this view model.
                    _customersSearchListViewModel = new CustomersSearchListViewModel(Model.Entity.CustomerId, Window);
                }
                return _customersSearchListViewModel;
            }
        }

        public Dictionary<int,string> UserComboItems {
            get { 
                if (_userComboItems == null)
                {
                    using (var model = new UserModel())
                    {
                        // Filled once per view model: non-deleted users keyed by Id, with Role
                        // included and a null Username replaced by an empty string.
                        _userComboItems = model.GetEntities(x => !x.isDeleted, new List<string>() { "Role" }).Select(x => new { x.Id, Name = x.Username ?? "" }).ToDictionary(x => x.Id, x => x.Name);
                    }
                }
                return _userComboItems;
            }
        }

        public Dictionary<int, string> CountersComboItems
        {
            get
            {
                if (_countersComboItems == null)
                {
                    using (var model = new CounterModel())
                    {
                        // Only counters that are not deleted, that belong to this model's table
                        // and that have no ConditionTableFieldId are offered; a null Description
                        // shows as empty.
                        _countersComboItems = model.GetEntities(x => !x.IsDeleted && x.TableId == Model.Table.Id &&
                        x.ConditionTableFieldId == null
                        ).Select(x => new { x.Id, Name = x.Description ?? "" }).ToDictionary(x => x.Id, x => x.Name);
                    }
                }
                return _countersComboItems;
            }
        }

        /// <summary>
        /// Example: a number "###-7" with three counters gives true, while a number "B-7" gives
        /// false whatever the count, as does any number with only one counter.
        /// </summary>
        public bool HasMultiCounters => (string.IsNullOrEmpty(Model.Entity.DocumentNumber) || Model.Entity.DocumentNumber.Contains("###")) && CountersComboItems.Count>1;

        #endregion

        #region Delegate Properties

        private Interfaces.DelegateCommand _openOrderNotesSummaryCommand;
        /// <summary>
        /// Created lazily; the command parameter is ignored, and Dispose resets both fields to
        /// null.
        /// </summary>
        public Interfaces.DelegateCommand OpenOrderNotesSummaryCommand { get => _openOrderNotesSummaryCommand ?? (_openOrderNotesSummaryCommand = new Interfaces.DelegateCommand(param => { OpenOrderNotesSummary(); })); }

        private Interfaces.DelegateCommand _copyReferencesCommand;
        public Interfaces.DelegateCommand CopyReferencesCommand { get => _copyReferencesCommand ?? (_copyReferencesCommand = new Interfaces.DelegateCommand(param => { CopyReferences(); })); }

        #endregion
        public RollCutOrderEditViewModel(IEditableListViewModel<RollCutOrderModel, Order> editableListViewModel, int orderId)
            : base(editableListViewModel, orderId)
        {
            // Loads the order by id through this view model's DbContext, asking for the
            // ProductionOrderRows.ProductionOrderRowRoutings path, and only then runs
            // InitializeViewModel, because the members below all read Model.
            Model =  new RollCutOrderModel(orderId, DbContext, new List<string>() { "ProductionOrderRows.ProductionOrderRowRoutings" });

            InitializeViewModel();
        }
        #region Authorization management
        public override bool CanSave()
        {
            var result = base.CanSave();
            return result;
        }

        public override bool CanDelete()
        {
            // Allowed only when both OrderModel checks pass on the non-deleted rows: no routing
            // status and no documents. Each check gets its own filtered list, and the document
            // check runs only if the routing check returns true.
            return OrderModel.HasNoRoutingStatus(Model.Entity.ProductionOrderRows.Where(x => !x.IsDeleted).ToList()) && OrderModel.HasNoDocuments(Model.Entity.ProductionOrderRows.Where(x => !x.IsDeleted).ToList());
        }

        public override void OnWindowSet()
        {
            base.OnWindowSet();
        }
        #endregion

        public override async Task<bool> SaveAsync()
        {
            // Saves synchronously with this view model's DbContext, since nothing is awaited; a
            // null result counts as failure. HasMultiCounters is re-raised whatever the outcome.
            var savedOrder = Model.Save(DbContext);
            NotifyPropertyChanged(nameof(HasMultiCounters));

            if (savedOrder != null)
            {
                // Invoked on the window's Dispatcher so the message queue is updated on the UI
                // thread.
                Window.Dispatcher.Invoke(() => { Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label")); });
                return true;
            }
            else
            {
                Window.Dispatcher.Invoke(() => { Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", "")); });
                return false;
            }
        }

        private void OpenOrderNotesSummary()
        {
            // Shows the notes summary for the current entity and DbContext inside a child
            // container opened through WindowsManager.
            OrderNotesSummary orderNotesSummaryView = new OrderNotesSummary(Model.Entity, DbContext);
            Child container = new Child(orderNotesSummaryView);
            WindowsManager.OpenWindow(container, "Entities.Bom.Properties.NotesSummary.Label");
        }

        private void CopyReferences()
        {
            // Deleted rows are skipped; every other row gets the order's customer reference,
            // reference date and reference row.
            foreach (var row in Model.Entity.ProductionOrderRows.Where(x => !x.IsDeleted))
            {
                row.CustomerReference = Model.Entity.CustomerReference;
                row.CustomerReferenceDate = Model.Entity.CustomerReferenceDate;
                row.CustomerReferenceRow = Model.Entity.CustomerReferenceRow;
            }
        }

        #region IDisposable Support
        private bool disposedValue = false; // Per rilevare chiamate ridondanti

        protected override void Dispose(bool disposing)
        {
            // The base runs on every call, before the guard; the flag is set even for disposing
            // false, so a later managed call skips the clean-up.
            base.Dispose(disposing);
            if (!disposedValue)
            {
                if (disposing)
                {
                    // Releases the model's lock before the child view models are disposed.
                    Model.Unlock();

                    // Reads the property, not the field, so a customer search view model is
                    // created here if none existed yet and is then disposed.
                    CustomersSearchListViewModel.Dispose();
                    _customersSearchListViewModel = null;

                    // Uses the field directly; it stays null if the rows list was never opened,
                    // and Dispose is then skipped.
                    _rollCutProductionOrderRowsInnerEditableListViewModel?.Dispose();
                    _rollCutProductionOrderRowsInnerEditableListViewModel = null;

                    _openOrderNotesSummaryCommand = null;

                    _copyReferencesCommand = null;
                }
                disposedValue = true;
            }
        }
        #endregion
    }
}
