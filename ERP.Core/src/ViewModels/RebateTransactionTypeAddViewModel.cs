/*
 * Edits one transaction-type line inside a parent rebate's list rather than saving it on its own.
 * SaveAsync writes nothing to the database. It adds the entity to the parent's FatherCollection if
 * absent and raises a change notification for ModelsList so the parent list redraws. CancelAsync
 * has nothing to undo. The combo of selectable transaction types is queried once through a
 * short-lived TransactionTypeModel and cached until Dispose drops it.
 */
using ERP.Core.Exceptions;
using ERP.Core.Interfaces;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.Properties;
using System.Collections.Generic;
using System.Data.Entity;
using System.Threading.Tasks;
using System;
using ERP.Database;
using ERP.Core.Helpers;
using System.Linq;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Clase RebateTransactionTypeAddViewModel
    /// Se usa como capa de lógica de presentación para la UserControl RebateTransactionTypeAdd que sirve para crear una nueva entidad del tipo
    /// RebateTransactionType.
    /// </summary>
    public class RebateTransactionTypeAddViewModel : BaseAddViewModel<RebateTransactionTypeModel, RebateTransactionType>
    {
        #region Campos

        /// <summary>
        /// Cached result of the transaction type query. It stays null until first read and is reset
        /// to null in Dispose.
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
                    // The TransactionTypeModel exists only for this query. ToDictionary
                    // materializes the results before the using block disposes the model, so the
                    // cached dictionary stays valid afterwards.
                    using (var transactionTypeModel = new TransactionTypeModel())
                    {
                        // Keeps types that are not deleted, have the outbound treatment id and are
                        // not the division transaction type. Each is keyed by Id and labelled as
                        // code, a spaced dash and description, so code V01 with description Sale
                        // shows as "V01 - Sale".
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
        /// Constructor de la clase RebateTransactionTypeAddViewModel
        /// </summary>
        /// <param name="editableListViewModel">ViewModel Lista Editable</param>
        /// <param name="entityModel">Entidad Modelo</param>
        public RebateTransactionTypeAddViewModel(IEditableListViewModel<RebateTransactionTypeModel, RebateTransactionType> editableListViewModel,
                                                 RebateTransactionTypeModel entityModel) : base(editableListViewModel, entityModel)
        {
        }

        /// <summary>
        /// Constructor used when the line is edited inside a parent's inner list. SaveAsync relies
        /// on SourceInnerEditableListViewModel and its FatherCollection.
        /// </summary>
        public RebateTransactionTypeAddViewModel(BaseInnerEditableListViewModel<RebateTransactionTypeModel, RebateTransactionType> innerEditableListViewModel,
        RebateTransactionTypeModel entityModel) : base(innerEditableListViewModel, entityModel)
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
            // The Contains check makes repeated saves idempotent: saving the same form twice
            // leaves one entry in the parent collection, not two.
            if (!SourceInnerEditableListViewModel.FatherCollection.Contains(Model.Entity))
            {
                SourceInnerEditableListViewModel.FatherCollection.Add(Model.Entity);
            }
            // nameof yields just "ModelsList", so this raises the parent list's notification for
            // that property and its view reloads.
            SourceInnerEditableListViewModel.NotifyPropertyChanged(nameof(SourceInnerEditableListViewModel.ModelsList));
            return true;
        }

        protected override void Dispose(bool disposing)
        {
            // Base disposal runs on every call, while the cache reset below runs only once and
            // only on an explicit dispose.
            base.Dispose(disposing);
            if (!disposedValue)
            {
                if (disposing)
                {
                    // The dictionary holds no unmanaged resources, so releasing it just means
                    // dropping the reference.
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
