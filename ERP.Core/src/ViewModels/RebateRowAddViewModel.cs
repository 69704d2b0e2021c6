using ERP.Core.Exceptions;
using ERP.Core.Interfaces;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.Properties;
using System.Data.Entity;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Clase RebateRowAddViewModel
    /// Se usa como capa de lógica de presentación para la UserControl RebateRowAdd que sirve para crear una nueva entidad del tipo
    /// RebateRow.
    /// </summary>
    public class RebateRowAddViewModel : BaseAddViewModel<RebateRowModel, Database.RebateRow>
    {
        #region Campos

        /// <summary>
        /// This class holds no disposable state of its own; the flag only makes repeated Dispose
        /// calls do nothing.
        /// </summary>
        private bool disposedValue;

        #endregion

        #region Constructor
        /// <summary>
        /// Constructor de la clase RebateRowAddViewModel
        /// </summary>
        /// <param name="editableListViewModel">ViewModel Lista Editable</param>
        /// <param name="entityModel">Entidad Modelo</param>
        public RebateRowAddViewModel(IEditableListViewModel<RebateRowModel, Database.RebateRow> editableListViewModel,
                                                 RebateRowModel entityModel) : base(editableListViewModel, entityModel)
        {
        }

        public RebateRowAddViewModel(BaseInnerEditableListViewModel<RebateRowModel, Database.RebateRow> innerEditableListViewModel,
        RebateRowModel entityModel) : base(innerEditableListViewModel, entityModel)
        {
        }

        #endregion

        #region Métodos

        /// <summary>
        /// Método CancelAsync
        /// Botón para cancelar la edición de la entidad.
        /// </summary>
        public async override Task CancelAsync()
        {
        }

        /// <summary>
        /// Método SaveAsync
        /// Botón para guardar la edición de la entidad.
        /// </summary>
        public async override Task<bool> SaveAsync()
        {
            // Adds the row to the rebate's in-memory collection only; the Contains check stops a
            // repeated save from adding it twice. The database write waits for the rebate save.
            if (!SourceInnerEditableListViewModel.FatherCollection.Contains(Model.Entity))
            {
                SourceInnerEditableListViewModel.FatherCollection.Add(Model.Entity);
            }
            // The parent list is refreshed by raising its change notification.
            SourceInnerEditableListViewModel.NotifyPropertyChanged(nameof(RebateRows.RebateRowsInnerEditableListViewModel.ModelsList));
            return true;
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
