/*
 * Edits an estimate structure line, with lazily built combo box lists for types and dynamic types
 * and a cost list. Saving closes the dialog, commits the context, then raises
 * ChildrenEstimateStructureDetails on each listed line and ModelsList on the source list so the
 * tree redraws. A snackbar then reports whether any row changed. Cancelling closes the dialog,
 * reloads the entity from the database and raises the same notifications.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain.Components;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Data.Entity;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Edits an estimate structure line in the shared App.DatabaseContext.
    /// </summary>
    public class EstimateStructureDetailEditViewModel : BaseEditViewModel<EstimateStructureDetailModel, EstimateStructureDetail>
    {
        // Lazy properties
        private ComboBoxItemsListViewModel _dynamicTypesComboBoxViewModel;
        /// <summary>
        /// Built on the first read and then reused, so every binding shares one list instance.
        /// </summary>
        public ComboBoxItemsListViewModel DynamicTypesComboBoxViewModel
        {
            get
            {
                if (this._dynamicTypesComboBoxViewModel == null)
                {
                    this._dynamicTypesComboBoxViewModel = new ComboBoxItemsListViewModel("EstimateStructureDetailDynamicTypes", nameof(ComboBoxItem.Name));
                }

                return _dynamicTypesComboBoxViewModel;
            }
        }

        private ComboBoxItemsListViewModel _estimateStructureDetailTypes;
        /// <summary>
        /// Same lazy pattern as the dynamic types list, but built with the
        /// EstimateStructureDetailTypes key.
        /// </summary>
        public ComboBoxItemsListViewModel EstimateStructureDetailTypes
        {
            get
            {
                if (this._estimateStructureDetailTypes == null)
                {
                    this._estimateStructureDetailTypes = new ComboBoxItemsListViewModel("EstimateStructureDetailTypes", nameof(ComboBoxItem.Name));
                }

                return _estimateStructureDetailTypes;
            }
        }


        /// <summary>
        /// Assigned once in the constructor; replacing it raises no change notification, so
        /// bindings keep the old list.
        /// </summary>
        public CostsEditableListViewModel CostsEditableListViewModel { get; set; }



        /*** Constructors ***/
        public EstimateStructureDetailEditViewModel(IEditableListViewModel<EstimateStructureDetailModel, EstimateStructureDetail> editableListViewModel, EstimateStructureDetailModel entityModel)
            : base(editableListViewModel, entityModel)
        {
            // Created eagerly here, where the add dialog creates it lazily on first read.
            this.CostsEditableListViewModel = new CostsEditableListViewModel(false);
        }




        /*** Methods ***/
        private void OnEntityPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(this.Model.Entity.DynamicTypeId))
            {
                // Keeps the navigation item in line with DynamicTypeId by reading it from the
                // context.
                this.Model.Entity.DynamicTypeIdComboBoxItem = App.DatabaseContext.ComboBoxItems
                    .Where(x => x.Id == this.Model.Entity.DynamicTypeId)
                    .FirstOrDefault();
            }
        }

        public override bool CanSave()
        {
            return true;
        }

        public async override Task<bool> SaveAsync()
        {
            // The dialog is closed before the save is awaited, so the outcome is shown only
            // through the snackbar.
            Application.Current.Dispatcher.Invoke(() => { this.CloseDialog(); });

            // Saves every pending change in the shared context, not only this line.
            var affectedRows = await App.DatabaseContext.SaveChangesAsync();

            // Notify
            foreach (var item in this.SourceEditableListViewModel.ModelsList)
            {
                // Raised on every listed line because any of them may be the parent whose children
                // were edited.
                item.NotifyPropertyChanged(nameof(EstimateStructureDetailModel.ChildrenEstimateStructureDetails));
            }

            (this.SourceEditableListViewModel as EstimateStructureDetailsEditableListViewModel).NotifyPropertyChanged(nameof(this.SourceEditableListViewModel.ModelsList));

            // One or more changed rows count as success; no changed rows show the
            // error message.
            if (affectedRows >= 1)
            {
                // Message text is looked up in App.Resources by key and queued on the UI thread.
                Application.Current.Dispatcher.Invoke(() => { MainWindow.Snackbar.MessageQueue.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label")); });
                return true;
            }
            else
            {
                // Returning false tells the caller the save failed even though the dialog is
                // already closed.
                Application.Current.Dispatcher.Invoke(() => { MainWindow.Snackbar.MessageQueue.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", "")); });
                return false;
            }
        }

        public async override Task CancelAsync()
        {
            // Closing first means the reload below runs after the dialog is gone.
            Application.Current.Dispatcher.Invoke(() => { this.CloseDialog(); });

            try
            {
                // Reload discards unsaved edits to this line; errors are ignored, so an entity
                // that cannot be reloaded keeps its edited values.
                await App.DatabaseContext.Entry(Model.Entity).ReloadAsync();
            }
            catch (System.Exception) { }

            // Notify
            foreach (var item in this.SourceEditableListViewModel.ModelsList)
            {
                // Raised after the reload so the tree shows the restored values instead of the
                // discarded edits.
                item.NotifyPropertyChanged(nameof(EstimateStructureDetailModel.ChildrenEstimateStructureDetails));
            }

            (this.SourceEditableListViewModel as EstimateStructureDetailsEditableListViewModel).NotifyPropertyChanged(nameof(this.SourceEditableListViewModel.ModelsList));
        }

        public override void Delete()
        {
        }
    }
}
