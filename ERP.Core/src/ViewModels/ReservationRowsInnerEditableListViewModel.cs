/*
 * Manages the editable list of reservation rows whose entities live in a parent
 * ObservableCollection. Add and edit open modal dialogs that receive this view model, and delete
 * removes the entity from the parent collection directly.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ReservationRows;
using ERP.Database;

using System.Collections.ObjectModel;

using System.Windows ;
using ERP.Core.UserControls.Products;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// ReservationRowsInnerEditableList viewmodel.
    /// </summary>
    public class ReservationRowsInnerEditableListViewModel : BaseInnerEditableListViewModel<ReservationRowModel, ReservationRow>
    {
        #region Public Constructors

        /// <summary>
        /// Constructor for ReservationRowsInnerEditableList.
        /// </summary>
        public ReservationRowsInnerEditableListViewModel(ObservableCollection<ReservationRow> fatherCollection, ErpDatabaseContainer dbContext) : base(fatherCollection, dbContext)
        {
        }

        #endregion Public Constructors

        #region Public Methods

        /// <summary>
        /// Add a new element.
        /// </summary>
        public override void Add(object param)
        {
            // The add dialog receives a model that wraps a brand-new, empty ReservationRow entity,
            // together with this list view model.
            WindowsManager.OpenWindowDialog(new AddWindow(new ReservationRowAdd(this, new ReservationRowModel(new ReservationRow()))), Window, "ReservationRows.ReservationRowAdd.Title.Label");
        }

        /// <summary>
        /// Edit an existing element.
        /// </summary>
        public override void Edit(ReservationRowModel model)
        {
            // The edit dialog receives the existing model instance from the list, not a newly
            // built one.
            WindowsManager.OpenWindowDialog(new EditWindow(new ReservationRowEdit(this, model)), Window, "ReservationRows.ReservationRowEdit.Title.Label");
        }

        /// <summary>
        /// Delete the base entity.
        /// </summary>
        public override void Delete(ReservationRowModel model)
        {
            // Removes the underlying entity rather than the model, because the list's data is
            // FatherCollection.
            FatherCollection.Remove(model.Entity);

            // Raises a change notification so that bindings on ModelsList refresh after the
            // removal.
            NotifyPropertyChanged("ModelsList");
        }

        /// <summary>
        /// Build a model using a base entity.
        /// </summary>
        public override ReservationRowModel ModelBuilder(ReservationRow entity) => new(entity) ;

        #endregion public Methods
    }
}
