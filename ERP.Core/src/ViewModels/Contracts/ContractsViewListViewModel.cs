/*
 * Lists contracts, opens their add, edit and duplicate windows, and exports their rows. The filter
 * view model is created on first access of FilterViewModel and is given BuildList as a delegate;
 * the constructor enables duplication and calls BuildList right away. DefaultIncludes names
 * ContractRowItems, the same collection Export flattens across all listed contracts into rows for
 * ContractsViewExportViewModel. Add, Edit and Duplicate each open a maximized window with manual
 * sizing around a ContractAdd or ContractEdit control.
 */
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Contracts;
using ERP.Core.ViewModels.BomsViews;
using ERP.Database.Views;
using System.Collections.Generic;
using System.Linq;
using ERP.Core.Models;
using ERP.Domain.Components.NotificationAlert;

namespace ERP.Core.ViewModels.Contracts
{
    public class ContractsViewListViewModel : BaseViewListViewModel<ContractItem>
    {
        #region Attributes
        /// <summary>
        /// Backing field for FilterViewModel; it stays null until the property is first read.
        /// </summary>
        public ContractsViewFilterViewModel _ContractsViewFilterViewModel;
        private List<string> _defaultIncludes;
        #endregion
        #region Properties
        /// <summary>
        /// Creates the filter once and returns that same instance on every later read.
        /// </summary>
        public override BaseViewFilterViewModel<ContractItem> FilterViewModel
        {
            get
            {
                if (_ContractsViewFilterViewModel == null)
                {
                    _ContractsViewFilterViewModel = new ContractsViewFilterViewModel(BuildList);
                }
                return _ContractsViewFilterViewModel;
            }
        }
        #endregion
        #region Properties
        /// <summary>
        /// Built on first read and cached, so every read returns the same list instance.
        /// </summary>
        public override List<string> DefaultIncludes
        {
            get
            {

                if (_defaultIncludes == null)
                {
                    _defaultIncludes = new List<string>() { "ContractRowItems" };
                }
                return _defaultIncludes;
            }
        }

        #endregion

        /// <summary>
        /// Flattens the rows of every contract in ItemsCollection into one collection. With three
        /// contracts holding 2, 0 and 5 rows, the export gets 7 rows.
        /// </summary>
        public override void Export()
        {
            var ContractRowItems = ItemsCollection.SelectMany(x => x.ContractRowItems).ToList();
            var ContractsViewExportViewModel = new ContractsViewExportViewModel(new System.Collections.ObjectModel.ObservableCollection<ContractRowItem>(ContractRowItems));
            // PageLimit is set to the total row count, found by flattening the collection a second
            // time, so in the example above it is 7.
            ContractsViewExportViewModel.PageLimit = ItemsCollection.SelectMany(x => x.ContractRowItems).Count();
            var ContractsViewExportWindow = new UserControls.ApplicationFunctionalities.Templates.Windows.BaseViewExportWindow(ContractsViewExportViewModel);
            // Opened as a dialog owned by this view's Window.
            WindowsManager.OpenWindowDialog(ContractsViewExportWindow, Window, "EXPORT EXCEL");
        }

        public ContractsViewListViewModel()
        {
            // Set before BuildList runs.
            IsDuplicationEnabled = true;
            BuildList();
        }

        public override void Add(object param)
        {
            // Starts from a ContractModel wrapping a new Database.Contract.
            var contractAdd = new AddWindow(new ContractAdd(null, new ContractModel(new Database.Contract())), false)
            {
                WindowState = System.Windows.WindowState.Maximized,
                SizeToContent = System.Windows.SizeToContent.Manual
            };
            WindowsManager.OpenWindow(contractAdd, "Contracts.ContractAdd.Title.Label");
        }

        public override void Edit(ContractItem contractItem)
        {
            // Only the Id is passed, so the edit control works from the id rather than from this
            // list's ContractItem.
            var contractEdit = new EditWindow(new ContractEdit(null, contractItem.Id), false)
            {
                WindowState = System.Windows.WindowState.Maximized,
                SizeToContent = System.Windows.SizeToContent.Manual
            };
            WindowsManager.OpenWindow(contractEdit, "Contracts.ContractEdit.Title.Label");
        }

        public override void Undock(object param)
        {
            // Undocking hosts a new ContractsViewList instance, not this view model, so the
            // detached window has its own list and filter.
            var child = new Child(UserControls.ApplicationFunctionalities.ContentPresenterTemplate.BuildContentPresenterTemplate(new ContractsViewList()))
            {
                WindowState = System.Windows.WindowState.Maximized,
                SizeToContent = System.Windows.SizeToContent.Manual,
            };
            WindowsManager.OpenWindow(child, "Views.MainWindow.Menu.Items.OrdersList.Text");
        }

        public override void Duplicate(int id)
        { 
            // Loads the source contract with its ContractRows through this view's DbContext; the
            // using block disposes the loaded model once the add window has been opened.
            using (var contract = new ContractModel(id, DbContext, new List<string>() { "ContractRows" }))
            {
                // A null result from Duplicate is treated as a failed save: an error notification
                // with an empty title is sent and no window is opened.
                var savedModel = contract.Duplicate(DbContext);
                if (savedModel == null)
                {
                    NotificationAlertManager.Send("", ERP.Core.Properties.Resources.Default_Messages_SaveError_Snackbar, Notification.Wpf.NotificationType.Error);
                    return;
                }
                // The add window receives a new ContractModel built from the saved duplicate, not
                // the source contract.
                var contractAdd = new AddWindow(new ContractAdd(null, new ContractModel(savedModel)), false)
                {
                    WindowState = System.Windows.WindowState.Maximized,
                    SizeToContent = System.Windows.SizeToContent.Manual
                };
                WindowsManager.OpenWindow(contractAdd, "Contracts.ContractAdd.Title.Label");
            }
        }

        #region Dispose
        /// <summary>
        /// Tracks whether this class's dispose step has run.
        /// </summary>
        private bool disposedValue;

        /// <summary>
        /// The base Dispose is called on every call, before the flag is checked; the flag only
        /// guards the body of the if block, which only sets the flag.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (!disposedValue)
            {
                disposedValue = true;
            }
        }
        #endregion
    }
}
