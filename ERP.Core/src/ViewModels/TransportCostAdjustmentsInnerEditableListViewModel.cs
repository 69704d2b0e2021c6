using ERP.Core.Models;
using ERP.Database;
using ERP.Domain.Components.Queries;
using Humanizer;
using MongoDB.Bson.Serialization.Conventions;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Interop;
using ERP.Core.Interfaces;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls;
using ERP.Core.UserControls.TransportCostAdjustments;
using static ERP.Domain.Constants;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Represents an inner editable list view model for managing transport cost adjustments.
    /// </summary>
    public class TransportCostAdjustmentsInnerEditableListViewModel : BaseInnerEditableListViewModel<TransportCostAdjustmentModel, TransportCostAdjustment>
    {
        /// <summary>
        /// Command for adding a transport cost adjustment.
        /// </summary>
        private DelegateCommand _addCommand;

        /// <summary>
        /// Gets the command for adding a transport cost adjustment.
        /// </summary>
        public DelegateCommand AddCommand => _addCommand ?? (_addCommand = new DelegateCommand(param => AddChild(param as TransportCostAdjustment)));

        /// <summary>
        /// Command for editing a transport cost adjustment.
        /// </summary>
        private DelegateCommand _editCommand;

        /// <summary>
        /// Gets the command for editing a transport cost adjustment.
        /// </summary>
        public DelegateCommand EditCommand => _editCommand ?? (_editCommand = new DelegateCommand(param => EditChild(param as TransportCostAdjustment)));

        /// <summary>
        /// Represents the selected item in the TransportCostAdjustmentsInnerEditableList.
        /// </summary>
        public TransportCostAdjustment _treeViewSelectedItem;

        /// <summary>
        /// Guards Dispose so the commands are cleared only once.
        /// </summary>
        private bool disposedValue;

        /// <summary>
        /// Gets or sets the selected item in the TransportCostAdjustmentsInnerEditableList.
        /// </summary>
        public TransportCostAdjustment TreeViewSelectedItem
        {
            get { return _treeViewSelectedItem; }
            set
            {
                _treeViewSelectedItem = value;
                NotifyPropertyChanged("TreeViewSelectedItem");
            }
        }

        /// <summary>
        /// Gets or sets the table ID.
        /// </summary>
        private int TableId { get; set; }

        /// <summary>
        /// Gets or sets the ID of the record in the table that the cost adjustment belongs to.
        /// </summary>
        private int TableRecordId { get; set; }

        /// <summary>
        /// Initializes a new instance of the TransportCostAdjustmentsInnerEditableListViewModel class.
        /// </summary>
        /// <param name="fatherCollection">The observable collection of parent TransportCostAdjustments.</param>
        /// <param name="dbContext">The ERP database container.</param>
        /// <param name="shouldPaginate">Not used by this list.</param>
        /// <param name="tableId">The ID of the table that the cost adjustment belongs to.</param>
        /// <param name="tableRecordId">The ID of the record in the table that the cost adjustment belongs to.</param>
        public TransportCostAdjustmentsInnerEditableListViewModel(ObservableCollection<TransportCostAdjustment> fatherCollection, ErpDatabaseContainer dbContext, bool shouldPaginate = true, int tableId = 0, int tableRecordId = 0) : base(fatherCollection, dbContext, x => !x.FatherTransportCostAdjustmentId.HasValue && !x.IsDeleted)
        {
            TableId = tableId;
            TableRecordId = tableRecordId;
        }

        /// <summary>
        /// Builds a TransportCostAdjustmentModel based on the given entity.
        /// </summary>
        /// <param name="entity">The entity used to build the model.</param>
        /// <returns>The built TransportCostAdjustmentModel.</returns>
        public override TransportCostAdjustmentModel ModelBuilder(TransportCostAdjustment entity = null)
        {
            return new TransportCostAdjustmentModel(entity);
        }

        /// <summary>
        /// Adds a new transport cost adjustment.
        /// </summary>
        /// <param name="param">Not used.</param>
        public override void Add(object param)
        {
            var entity = new TransportCostAdjustment();
            // A top-level adjustment has no parent; TableId and TableRecordId are left unset here,
            // unlike AddChild.
            entity.FatherTransportCostAdjustment = null;

            WindowsManager.OpenWindowDialog(new AddWindow(new TransportCostAdjustmentAdd(this, new TransportCostAdjustmentModel(entity)), false), (System.Windows.Window)Window, "TransportCostAdjustments.TransportCostAdjustmentAdd.Title.Label");
        }

        /// <summary>
        /// Adds a child transport cost adjustment to the specified parent entity.
        /// </summary>
        /// <param name="entity">The parent entity.</param>
        public void AddChild(TransportCostAdjustment entity)
        {
            var model = new TransportCostAdjustmentModel(new TransportCostAdjustment());
            model.Entity.TableId = TableId;
            model.Entity.TableRecordId = TableRecordId;
            // Both the navigation and the foreign key are set so the link holds whether or not the
            // context fixes up relationships. For a parent not yet saved, entity.Id may still be
            // 0.
            if (entity != null)
            {
                model.Entity.FatherTransportCostAdjustment = entity;
                model.Entity.FatherTransportCostAdjustmentId = entity.Id;
            }
            else
            {
                // A null entity produces a root adjustment for the same table record.
                model.Entity.FatherTransportCostAdjustment = null;
                model.Entity.FatherTransportCostAdjustmentId = null;
            }

            WindowsManager.OpenWindowDialog(new AddWindow(new TransportCostAdjustmentAdd(this, model), false), (System.Windows.Window)Window, "TransportCostAdjustments.TransportCostAdjustmentAdd.Title.Label");
        }

        /// <summary>
        /// Edits a transport cost adjustment.
        /// </summary>
        /// <param name="model">The model representing the adjustment to be edited.</param>
        public override void Edit(TransportCostAdjustmentModel model)
        {
            WindowsManager.OpenWindowDialog(new EditWindow(new TransportCostAdjustmentEdit(this, model), false), (System.Windows.Window)Window, "TransportCostAdjustments.TransportCostAdjustmentEdit.Title.Label");
        }

        /// <summary>
        /// Opens an edit window to edit a child transport cost adjustment.
        /// </summary>
        /// <param name="entity">The transport cost adjustment entity to edit.</param>
        public void EditChild(TransportCostAdjustment entity)
        {
            // Wraps the existing entity directly, so edits change the tracked instance in place.
            var model = new TransportCostAdjustmentModel(entity);
            WindowsManager.OpenWindowDialog(new EditWindow(new TransportCostAdjustmentEdit(this, model), false), (System.Windows.Window)Window, "TransportCostAdjustments.TransportCostAdjustmentEdit.Title.Label");
        }

        /// <summary>
        /// Does nothing; deletion is handled by the edit view model.
        /// </summary>
        /// <param name="model">Not used.</param>
        public override void Delete(TransportCostAdjustmentModel model) { }

        /// <summary>
        /// Releases the commands held by the TransportCostAdjustmentsInnerEditableListViewModel.
        /// </summary>
        /// <param name="disposing">true when called from Dispose; false otherwise.</param>
        protected override void Dispose(bool disposing)
        {
            // Base disposal runs first on every call; only the command clearing below is guarded
            // by disposedValue.
            base.Dispose(disposing);

            if (!disposedValue)
            {
                if (disposing)
                {
                    // Dropping the cached commands lets them be released with their delegates; the
                    // properties would create new ones if read again.
                    _addCommand = null;
                    _editCommand = null;
                }
                disposedValue = true;
            }
        }
    }
}
