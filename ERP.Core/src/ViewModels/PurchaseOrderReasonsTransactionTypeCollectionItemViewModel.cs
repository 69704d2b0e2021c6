/*
 * Wraps one transaction-type row inside the editable list of a purchase order reason. The row
 * offers a combo of inbound transaction types and writes the chosen id straight to the underlying
 * entity. It hands deletion back to the owning inner editable list, which is set in the
 * constructor and must be present before the delete command runs.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Database;
using System.Collections.Generic;
using System.Linq;

namespace ERP.Core.ViewModels
{
    public class PurchaseOrderReasonsTransactionTypeCollectionItemViewModel : BaseCollectionItemViewModel<PurchaseOrderReasonTransactionTypeModel, PurchaseOrderReasonTransactionType>
    {
        #region Commands
        DelegateCommand _deletePurchaseOrderReasonsTransactionTypeCommand;
        public DelegateCommand DeletePurchaseOrderReasonsTransactionTypeCommand
        {
            get
            {
                // Created on first access and reused afterwards. The parameter is cast with as, so
                // a parameter that is not a PurchaseOrderReasonTransactionTypeModel reaches the
                // delete as null.
                if (_deletePurchaseOrderReasonsTransactionTypeCommand == null)
                    _deletePurchaseOrderReasonsTransactionTypeCommand = new DelegateCommand(param => DeletePurchaseOrderReasonsTransactionType(param as PurchaseOrderReasonTransactionTypeModel));
                return _deletePurchaseOrderReasonsTransactionTypeCommand;
            }
        }
        #endregion Commands

        #region Combos
        Dictionary<int, string> _transactionTypeComboItems;
        public Dictionary<int, string> TransactionTypeComboItems
        {
            get
            {
                // The query runs only on the first read, so transaction types changed later do not
                // appear until a new item view model is created.
                if (_transactionTypeComboItems == null)
                {
                    // Keeps only non-deleted types with the inbound treatment, keyed by Id. Each
                    // label joins code and description, so code IN1 with description Receipt shows
                    // as "IN1 - Receipt". The model is disposed once the query has run.
                    using (TransactionTypeModel transactionTypeModel = new TransactionTypeModel())
                        _transactionTypeComboItems = transactionTypeModel.GetEntities(x => !x.IsDeleted && x.TreatmentId == DynaTransactionTypeModel.InboundTreatmentId, null).Select(x => new { x.Id, Description = x.Code + " - " + x.Description }).ToDictionary(x => x.Id, x => x.Description);
                }
                return _transactionTypeComboItems;
            }
        }
        #endregion Combos

        #region Properties
        public int? TransactionTypeId
        {
            get
            {
                return Model.Entity.TransactionTypeId;
            }

            set
            {
                // value.Value throws on null, so the binding must always supply an id.
                Model.Entity.TransactionTypeId = value.Value;
                NotifyPropertyChanged(nameof(TransactionTypeId));
            }
        }
        #endregion Properties

        #region Constructors
        public PurchaseOrderReasonsTransactionTypeCollectionItemViewModel(PurchaseOrderReasonTransactionTypeModel model, DynaWindow window, ErpDatabaseContainer dbContext, PurchaseOrderReasonsTransactionTypesInnerEditableListViewModel sourceEditableList)
            : base(model, window, dbContext)
        {
            this.SourceInnerEditableListViewModel = sourceEditableList;
            NotifyPropertyChanged(nameof(SourceInnerEditableListViewModel));
        }
        #endregion Constructors

        #region Methods
        public void DeletePurchaseOrderReasonsTransactionType(PurchaseOrderReasonTransactionTypeModel param)
        {
            // The owning list performs the actual removal of the row.
            SourceInnerEditableListViewModel.DeleteCommandAction(param);
        }
        #endregion Methods
    }
}
