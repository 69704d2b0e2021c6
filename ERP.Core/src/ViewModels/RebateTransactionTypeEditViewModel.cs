using ERP.Core.Exceptions;
using ERP.Core.Interfaces;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Database;
using System.Collections.Generic;
using System.Data.Entity;
using System.Threading.Tasks;
using ERP.Core.Helpers;
using System.Linq;
using System.Windows;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Clase RebateTransactionTypeEditViewModel
    /// Se usa como capa de lógica de presentación para la UserControl RebateTransactionTypeEdit que sirve para editar una entidad existente del tipo
    /// RebateTransactionType.
    /// </summary>
    public class RebateTransactionTypeEditViewModel : BaseEditViewModel<RebateTransactionTypeModel, RebateTransactionType>
    {
        #region Campos

        /// <summary>
        /// Same lazily built combo source as in the add view model, filled once per instance.
        /// </summary>
        private Dictionary<int, string> _transactionTypeComboItems;
        private bool disposedValue;


        #endregion

        #region Propiedades

        public Dictionary<int, string> TransactionTypeComboItems
        {
            get
            {
                if (_transactionTypeComboItems == null)
                {
                    using (var transactionTypeModel = new TransactionTypeModel())
                    {
                        // The same filter as in the add view model, so an edited row offers the
                        // same choices as a new one: outbound, not deleted, and not the division
                        // type.
                        _transactionTypeComboItems = transactionTypeModel
                            .GetEntities(x => !x.IsDeleted && x.TreatmentId == DynaTransactionTypeModel.OutboundTreatmentId &&
                            x.Id != DivisionHelper.DivisionTransactionTypeId)
                            .Select(x => new
                            {
                                Key = x.Id,
                                Value = x.Code + " - " + x.Description
                            }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _transactionTypeComboItems;
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor de la clase RebateTransactionTypeEditViewModel
        /// </summary>
        /// <param name="editableListViewModel">ViewModel Lista Editable</param>
        /// <param name="model">Entidad Modelo</param>
        public RebateTransactionTypeEditViewModel(IEditableListViewModel<RebateTransactionTypeModel, RebateTransactionType> editableListViewModel, RebateTransactionTypeModel model)
            : base(editableListViewModel, model)
        {
        }
        public RebateTransactionTypeEditViewModel(BaseInnerEditableListViewModel<RebateTransactionTypeModel, RebateTransactionType> innerEditableListViewModel,
                               RebateTransactionTypeModel model)
            : base(innerEditableListViewModel, model)
        {
            // Only the inner-list constructor initialises the view model here; the other
            // constructor leaves that to the base.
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
            // Edits already change the tracked entity in place, so saving only needs to refresh
            // the parent list; persistence happens with the whole rebate.
            SourceInnerEditableListViewModel.NotifyPropertyChanged(nameof(SourceInnerEditableListViewModel.ModelsList));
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
            // The row is taken out of the parent collection first so the grid drops it at once.
            SourceInnerEditableListViewModel.FatherCollection.Remove(Model.Entity);
            // Remove detaches a row still in the Added state, so an unsaved row is not inserted
            // on save; a stored row is marked for deletion.
            if (SourceInnerEditableListViewModel.DbContext.Entry(Model.Entity).State != EntityState.Detached)
            {
                SourceInnerEditableListViewModel.DbContext.RebateTransactionTypes.Remove(Model.Entity);
            }
            SourceInnerEditableListViewModel.NotifyPropertyChanged(nameof(SourceInnerEditableListViewModel.ModelsList));
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (!disposedValue)
            {
                if (disposing)
                {
                    if (_transactionTypeComboItems != null)
                    {
                        _transactionTypeComboItems = null;
                    }
                }
                disposedValue = true;
            }
        }

        #endregion
    }
}
