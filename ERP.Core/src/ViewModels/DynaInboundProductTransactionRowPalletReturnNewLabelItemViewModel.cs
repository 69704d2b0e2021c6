/*
 * View model for one pallet row in a list of returned pallets being relabelled. It exposes the
 * row's quantity, external reference, quality-control state, holder and alternative-unit quantity
 * to the UI. Setters write straight into the wrapped row entity and its linked pallet, then raise
 * change notifications. Edits to quantity and external reference reach back into the owning list
 * view model, which the code casts to the new-label list type, to refresh totals or copy the
 * reference to sibling rows. The highlighted pallet is read from the database on first access and
 * cached.
 */
using ERP.Database;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Linq;
using System.Data.Entity;

namespace ERP.Core.ViewModels
{
    public class DynaInboundProductTransactionRowPalletReturnNewLabelItemViewModel : BaseCollectionItemViewModel<DynaInboundProductTransactionRowPalletReturnModel, ProductTransactionRowPallet>
    {
        public decimal Quantity
        {
            get
            {
                return Model.Entity.Quantity;
            }

            set
            {
                Model.Entity.Quantity = value;
                // Keeps the pallet's own quantity equal to the row quantity, so both entities save
                // the same value.
                Model.Entity.Pallet.Quantity = Model.Entity.Quantity;

                NotifyPropertyChanged("Quantity");
                // AlternativeQuantity is derived from Quantity, so its bound value is stale unless
                // it is notified too.
                NotifyPropertyChanged("AlternativeQuantity");
               
                (SourceInnerEditableListViewModel as DynaInboundProductTransactionRowPalletsNewLabelInnerEditableListViewModel).PalletQuantityChanged();
                (SourceInnerEditableListViewModel as DynaInboundProductTransactionRowPalletsNewLabelInnerEditableListViewModel).LoadPalletRecap();
            }
        }

        private Pallet _highlightedPallet;

        public string ExternalReference
        {
            get
            {
                return Model.Entity.Pallet.ExternalReference;
            }

            set
            {
                Model.Entity.Pallet.ExternalReference = value;

                // Copies the new reference to every row only when no row holds a different
                // non-empty reference. This row was already set above, so it never counts as
                // differing. Example: rows hold null, empty and "A", and the new value is "A", so
                // all rows become "A". If another row holds "B", only this row changes.
                if (!(SourceInnerEditableListViewModel as DynaInboundProductTransactionRowPalletsNewLabelInnerEditableListViewModel).ItemViewModels.Any(x => x.Model.Entity.Pallet.ExternalReference != null && x.Model.Entity.Pallet.ExternalReference != string.Empty && x.Model.Entity.Pallet.ExternalReference != value))
                {
                    foreach (var item in (SourceInnerEditableListViewModel as DynaInboundProductTransactionRowPalletsNewLabelInnerEditableListViewModel).ItemViewModels)
                    {
                        item.Model.Entity.Pallet.ExternalReference = Model.Entity.Pallet.ExternalReference;
                        item.NotifyPropertyChanged("ExternalReference");
                    }
                }

                NotifyPropertyChanged("ExternalReference");
            }
        }

        public bool IsCQControlHandeld
        {
            get
            {
                // Handled means the pallet has a CQControlId that is neither null nor zero. The
                // three checks below compare that id with PalletModel's control ids.
                return Model != null && Model.Pallet != null && !Model.Pallet.CQControlId.IsNullOrZero();
            }
        }

        public bool IsCQControlToCheck
        {
            get
            {
                return IsCQControlHandeld && Model.Pallet.CQControlId == PalletModel.ToCheckCQControlId;
            }
        }

        public bool IsCQControlSuitable
        {
            get
            {
                return IsCQControlHandeld && Model.Pallet.CQControlId == PalletModel.SuitableCQControlId;
            }
        }

        public bool IsCQControlUnsuitable
        {
            get
            {
                return IsCQControlHandeld && Model.Pallet.CQControlId == PalletModel.UnsuitableCQControlId;
            }
        }

        public Pallet HighlightedPallet
        {
            get
            {
                // A null result is not cached, so a row without a saved pallet is looked up again
                // on later reads.
                if (_highlightedPallet == null)
                {
                    // An id of zero means the pallet has no database row yet, so there is nothing
                    // to load.
                    if (Model.Entity.Pallet == null || Model.Entity.Pallet.Id == 0)
                    {
                        return null;
                    }
                    
                    // Eager-loads the transaction and its type, customer, supplier, machine and
                    // holder deposit, which HighlightedPalletHolder reads. First throws if no
                    // pallet has this id.
                    _highlightedPallet = DbContext.Pallets.Where(x => x.Id == Model.Entity.Pallet.Id).Include(x => x.InboundProductTransactionRow.ProductTransaction.TransactionType)
                        .Include(x => x.InboundProductTransactionRow.ProductTransaction.Customer)
                        .Include(x => x.InboundProductTransactionRow.ProductTransaction.Supplier)
                        .Include(x => x.InboundProductTransactionRow.ProductTransaction.Machine)
                        .Include(x => x.InboundProductTransactionRow.ProductTransaction.HolderDeposit)
                        .First();
                }

                return _highlightedPallet;
            }
        }

        public string HighlightedPalletHolder
        {
            get
            {
                if (HighlightedPallet == null)
                {
                    return null;
                }

                // The holder is chosen in the order machine, customer, supplier, holder deposit.
                // The first id that is neither null nor zero wins. Example: a transaction with
                // both a customer and a supplier shows the customer's Name1.
                if (!HighlightedPallet.InboundProductTransactionRow.ProductTransaction.MachineId.IsNullOrZero())
                {
                    return HighlightedPallet.InboundProductTransactionRow.ProductTransaction.Machine.Description;
                }
                else if (!HighlightedPallet.InboundProductTransactionRow.ProductTransaction.CustomerId.IsNullOrZero())
                {
                    return HighlightedPallet.InboundProductTransactionRow.ProductTransaction.Customer.Name1;
                }
                else if (!HighlightedPallet.InboundProductTransactionRow.ProductTransaction.SupplierId.IsNullOrZero())
                {
                    return HighlightedPallet.InboundProductTransactionRow.ProductTransaction.Supplier.Name1;
                }
                else if (!HighlightedPallet.InboundProductTransactionRow.ProductTransaction.HolderDepositId.IsNullOrZero())
                {
                    return HighlightedPallet.InboundProductTransactionRow.ProductTransaction.HolderDeposit.Description;
                }
                return null;
            }
        }

        public decimal AlternativeQuantity
        {
            get
            {
                DynaInboundProductTransactionRowReturnModel model = (SourceInnerEditableListViewModel as DynaInboundProductTransactionRowPalletsNewLabelInnerEditableListViewModel).SourceModel;

                // Converts the row quantity from the source model's main unit to its alternative
                // unit, passing the pallet's product, the two dimensions and the grammage (0 when
                // null). The result is rounded to the source model's DecimalsNumber.
                return Math.Round(MeasureUnitModel.ConvertTo(Model.Pallet.ProductId, model.Entity.MainMeasureUnitId, model.Entity.AlternativeMeasureUnitId, model.Entity.Dimension1, model.Entity.Dimension2, model.Entity.Grammage.GetValueOrDefault(),  Model.Entity.Quantity, 0), model.DecimalsNumber);
            }
        }

        /// <summary>
        /// Rows start checked.
        /// </summary>
        private bool _isChecked = true;
        public bool IsChecked
        {
            get
            {
                return _isChecked;
            }

            set
            {
                _isChecked = value;
                NotifyPropertyChanged("IsChecked");
            }
        }
        /// <summary>
        /// Requires the new-label list type as owner, which the property casts above rely on.
        /// </summary>
        public DynaInboundProductTransactionRowPalletReturnNewLabelItemViewModel(DynaInboundProductTransactionRowPalletReturnModel model, DynaWindow window, ErpDatabaseContainer dbContext, DynaInboundProductTransactionRowPalletsNewLabelInnerEditableListViewModel sourceInnerEditableListViewModel) : base(model, window, dbContext, sourceInnerEditableListViewModel)
        {

        }
    }
}
