using ERP.Core.Exceptions;
using ERP.Core.Interfaces;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Database;
using System.Collections.Generic;
using System.Data.Entity;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Clase RebateRowEditViewModel
    /// Se usa como capa de lógica de presentación para la UserControl RebateRowEdit que sirve para editar una entidad existente del tipo
    /// RebateRow.
    /// </summary>
    public class RebateRowEditViewModel : BaseEditViewModel<RebateRowModel, Database.RebateRow>
    {
        #region Campos

        private bool disposedValue;

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor de la clase RebateRowEditViewModel
        /// </summary>
        /// <param name="editableListViewModel">ViewModel Lista Editable</param>
        /// <param name="model">Entidad Modelo</param>
        public RebateRowEditViewModel(IEditableListViewModel<RebateRowModel, Database.RebateRow> editableListViewModel, RebateRowModel model)
            : base(editableListViewModel, model)
        {
        }
        public RebateRowEditViewModel(BaseInnerEditableListViewModel<RebateRowModel, Database.RebateRow> innerEditableListViewModel,
                               RebateRowModel model)
            : base(innerEditableListViewModel, model)
        {
            // Only the inner-list constructor initialises the view model here.
            InitializeViewModel();
        }
        #endregion

        #region Métodos

        /// <summary>
        /// Método SaveAsync
        /// Botón para guardar la edición de la entidad.
        /// </summary>
        public async override Task<bool> SaveAsync()
        {
            // Field edits already live on the tracked entity, so this only refreshes the parent
            // list.
            SourceInnerEditableListViewModel.NotifyPropertyChanged(nameof(RebateRows.RebateRowsInnerEditableListViewModel.ModelsList));
            return true;
        }

        /// <summary>
        /// Método CancelAsync     
        /// Botón para cancelar la edición de la entidad.
        /// </summary>
        public async override Task CancelAsync()
        {
        }

        /// <summary>
        /// Método Delete
        /// Botón para eliminar la entidad.
        /// </summary>
        public override void Delete()
        {
            // Removed from the parent collection first so the grid updates straight away.
            SourceInnerEditableListViewModel.FatherCollection.Remove(Model.Entity);
            // Remove detaches a row still in the Added state, so an unsaved row is not inserted
            // on save; a stored row is marked for deletion.
            if (SourceInnerEditableListViewModel.DbContext.Entry(Model.Entity).State != EntityState.Detached)
            {
                SourceInnerEditableListViewModel.DbContext.RebateRows.Remove(Model.Entity);
            }
            SourceInnerEditableListViewModel.NotifyPropertyChanged(nameof(RebateRows.RebateRowsInnerEditableListViewModel.ModelsList));
        }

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
