/*
 * Backs the form for creating a roll-cut order: the entity model passed in is initialized at
 * construction, and the properties read and write Model.Entity directly while raising change
 * notifications. The child view models for production rows and customer search, and the user and
 * counter combo lists, are built on first access and then cached. Saving calls Model.Save and
 * reports the outcome through a window message; Dispose unlocks the model and releases the cached
 * children and commands.
 */
using ERP.Core.Interfaces.ViewModels;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls.CasesOrders;
using ERP.Core.ViewModels.Base;
using static ERP.Core.Interfaces.DelegateCommand;
using ERP.Core.ViewModels.ProductionOrderRows;
using ERP.Core.ViewModels.Users;
using ERP.Database;
using System;
using System.Collections.Generic;
using System.Linq;
using ERP.Core.ViewModels.Customers;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using Child = ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows.Child;
using ERP.Core.ViewModels.RollCutProductionOrderRows;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels.RollCutOrders
{
    public class RollCutOrderAddViewModel: BaseAddViewModel<RollCutOrderModel,Order>
    {
        #region Inner ViewModels

        private RollCutProductionOrderRowsInnerEditableListViewModel _rollCutProductionOrderRowsInnerEditableListViewModel;
        private CustomersSearchListViewModel _customersSearchListViewModel;
        private Dictionary<int, string> _userComboItems;
        private Dictionary<int, string> _countersComboItems;

        #endregion

        #region Properties

        public int CustomerId
        {
            get => Model.Entity.CustomerId;
            // The entity is updated first, then the ids of the notes from
            // Model.GetInheritedNotes(false) are pushed to NotificationAlertManager, tagged with
            // the entity name, "Customer" and "WindowArea".
            set
            {
                Model.Entity.CustomerId = value;
                Domain.Components.NotificationAlert.NotificationAlertManager.SendMany(Model.GetInheritedNotes(false).Select(x => x.Id).ToList(), Model.EntityName, "Customer", "WindowArea");
                NotifyPropertyChanged(nameof(CustomerId));
            }
        }
        public RollCutProductionOrderRowsInnerEditableListViewModel RollCutProductionOrderRowsInnerEditableListViewModel
        {
            get
            {
                if (_rollCutProductionOrderRowsInnerEditableListViewModel == null)
                {
                    // Receives the entity's ProductionOrderRows together with this view model's
                    // DbContext and model; it is created once and reused until Dispose clears it.
                    _rollCutProductionOrderRowsInnerEditableListViewModel = new RollCutProductionOrderRowsInnerEditableListViewModel(Model.Entity.ProductionOrderRows, DbContext, Model);
                }
                return _rollCutProductionOrderRowsInnerEditableListViewModel;
            }
        }
        public DateTime OrderDate { get => Model.Entity.Date; set { Model.Entity.Date = value; NotifyPropertyChanged(nameof(OrderDate)); } }
        public CustomersSearchListViewModel CustomersSearchListViewModel
        {
            get
            {
                if (_customersSearchListViewModel == null)
                {
                    // Seeded with the customer id read at first access; later changes to
                    // CustomerId do not rebuild it.
                    _customersSearchListViewModel = new CustomersSearchListViewModel(Model.Entity.CustomerId, Window);
                }
                return _customersSearchListViewModel;
            }
        }
        public Dictionary<int, string> UserComboItems
        {
            get
            {
                if (_userComboItems == null)
                {
                    using (var model = new UserModel())
                    {
                        // Loaded once from a short-lived UserModel: non-deleted users keyed by Id,
                        // with Role included and a null Username shown as an empty string.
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
                        // Keeps only counters that are not deleted, belong to this model's table
                        // and have no ConditionTableFieldId; a null Description becomes an empty
                        // string.
                        _countersComboItems = model.GetEntities(x => !x.IsDeleted && x.TableId == Model.Table.Id && x.ConditionTableFieldId == null).Select(x => new { x.Id, Name = x.Description ?? "" }).ToDictionary(x => x.Id, x => x.Name);
                    }
                }
                return _countersComboItems;
            }
        }

        /// <summary>
        /// True only while the document number is unassigned (null, empty or containing "###") and
        /// there is a choice of counters. With a null number and two counters it is true; with
        /// number "A-15", or with a single counter, it is false.
        /// </summary>
        public bool HasMultiCounters => (string.IsNullOrEmpty(Model.Entity.DocumentNumber) || Model.Entity.DocumentNumber.Contains("###")) && CountersComboItems.Count > 1;

        #endregion

        #region Delegate Properties

        private Interfaces.DelegateCommand _openOrderNotesSummaryCommand;
        /// <summary>
        /// Both commands are created on first read, ignore their parameter and are cleared in
        /// Dispose.
        /// </summary>
        public Interfaces.DelegateCommand OpenOrderNotesSummaryCommand { get => _openOrderNotesSummaryCommand ?? (_openOrderNotesSummaryCommand = new Interfaces.DelegateCommand(param => { OpenOrderNotesSummary(); })); }

        private Interfaces.DelegateCommand _copyReferencesCommand;
        public Interfaces.DelegateCommand CopyReferencesCommand { get => _copyReferencesCommand ?? (_copyReferencesCommand = new Interfaces.DelegateCommand(param => { CopyReferences(); })); }

        #endregion

        public RollCutOrderAddViewModel(IEditableListViewModel<RollCutOrderModel, Order> editableListViewModel, RollCutOrderModel entityModel) : base(editableListViewModel, entityModel)
        {
            Model.Initialize();
        }

        #region Authorization management
        public override bool CanSave()
        {
            var result = base.CanSave();
            return result;
        }

        public override void OnWindowSet()
        {
            base.OnWindowSet();
        }
        #endregion

        public override async Task<bool> SaveAsync()
        {
            // There is no await, so the method finishes synchronously; a null result from
            // Model.Save counts as failure. HasMultiCounters is re-raised in both cases so
            // bindings re-read the document number.
            var savedOrder = Model.Save(DbContext);
            NotifyPropertyChanged(nameof(HasMultiCounters));

            if (savedOrder != null)
            {
                // Messages go through the window's Dispatcher, so the queue is touched on the UI
                // thread whichever thread calls SaveAsync.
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
            OrderNotesSummary orderNotesSummaryView = new OrderNotesSummary(Model.Entity, DbContext);
            Child container = new Child(orderNotesSummaryView);
            WindowsManager.OpenWindow(container, "Entities.Bom.Properties.NotesSummary.Label");
        }

        private void CopyReferences()
        {
            // Overwrites the three customer reference fields on every non-deleted row with the
            // order's values; rows marked deleted keep their own.
            foreach(var row in Model.Entity.ProductionOrderRows.Where(x=>!x.IsDeleted))
            {
                row.CustomerReference = Model.Entity.CustomerReference;
                row.CustomerReferenceDate = Model.Entity.CustomerReferenceDate;
                row.CustomerReferenceRow = Model.Entity.CustomerReferenceRow;
            }
        }

        #region IDisposable Support
        private bool disposedValue = false; // Per rilevare chiamate ridondanti

        /// <summary>
        /// base.Dispose runs on every call; only the clean-up below is limited by the flag. The
        /// flag is set even when disposing is false, so a later call with true skips the clean-up.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (!disposedValue)
            {
                if (disposing)
                {
                    Model.Unlock();

                    // Goes through the property rather than the field, so a customer search view
                    // model is created here if none existed, then disposed.
                    CustomersSearchListViewModel.Dispose();
                    _customersSearchListViewModel = null;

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
