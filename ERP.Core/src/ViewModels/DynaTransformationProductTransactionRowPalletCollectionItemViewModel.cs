/*
 * Keeps a transformation pallet row's main quantity, on the entity, and its alternative quantity,
 * held only here, in step. Each quantity setter converts the value with
 * MeasureUnitModel.ConvertTo, using the owning list's transaction row units, dimensions and
 * grammage. It rounds to the product group's decimals, raises both change notifications and calls
 * PalletQuantityChanged on the owning list. Through the same list, ExternalReference spreads to
 * sibling rows, and IsChecked loads or unloads the pallet on the transaction row through the row's
 * shared DbContext. The constructor sets the starting checked state and alternative quantity.
 */
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Database;
using System.Linq;
using System;
using ERP.Core.Models;
using ERP.Domain.Utilities.MathExtensions;
using System.Data.Entity;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Pallet row of a transformation: main and alternative quantities are kept in step through a
    /// measure-unit conversion.
    /// </summary>
    public class DynaTransformationProductTransactionRowPalletCollectionItemViewModel : BaseCollectionItemViewModel<DynaTransformationProductTransactionRowPalletModel, ProductTransactionRowPallet>
    {
        /// <summary>
        /// The main quantity lives on the entity; setting it recomputes the alternative quantity,
        /// but not the other way round through this setter.
        /// </summary>
        public decimal Quantity
        {
            get { return Model.Entity.Quantity; }
            set
            {
                Model.Entity.Quantity = value;
                // The pallet quantity always mirrors the row quantity.
                Model.Entity.Pallet.Quantity = Model.Entity.Quantity;
                // Each set opens its own short-lived context, separate from the row's DbContext.
                // First throws when no product matches a non-zero ProductId.
                using (ErpDatabaseContainer dbContextVariant = new ErpDatabaseContainer(Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // The owning list must be a
                    // DynaTransformationProductTransactionRowPalletsInnerEditableListViewModel, or
                    // this cast throws.
                    var transactionRow = ((DynaTransformationProductTransactionRowPalletsInnerEditableListViewModel)this.SourceInnerEditableListViewModel).ProductTransactionRow;
                    // Decimals come from the product group, or 2 when the product is missing or
                    // zero.
                    var decimalsNumber = !((int?)Model.Pallet.ProductId).IsNullOrZero() ? dbContextVariant.Products.Include(nameof(Product.ProductGroup)).Where(x => x.Id == this.Model.Pallet.ProductId).AsNoTracking().First().ProductGroup.DecimalsNumber : 2;
                    // Writes the field, not the property, so the reverse conversion does not run
                    // and loop back into Quantity.
                    this._alternativeQuantity = Math.Round(MeasureUnitModel.ConvertTo(Model.Pallet.ProductId, 
                                                                                        transactionRow.MainMeasureUnitId, 
                                                                                        transactionRow.AlternativeMeasureUnitId, 
                                                                                        transactionRow.Dimension1, 
                                                                                        transactionRow.Dimension2, 
                                                                                        transactionRow.Grammage ?? 0, 
                                                                                        this.Model.Entity.Quantity, 
                                                                                        0m), decimalsNumber);                                                                                      
                }
                
                // Both properties are raised because the field write above skips
                // AlternativeQuantity's setter and its notification. The owning list is told last,
                // once both values are final.
                this.NotifyPropertyChanged("Quantity");
                this.NotifyPropertyChanged("AlternativeQuantity");
                ((DynaTransformationProductTransactionRowPalletsInnerEditableListViewModel)this.SourceInnerEditableListViewModel).PalletQuantityChanged();
            }
        }

        /// <summary>
        /// The reference is stored on the pallet, not on the row entity.
        /// </summary>
        public string ExternalReference
        {
            get { return Model.Entity.Pallet.ExternalReference; }
            set
            {
                // Written before the check, so this row never counts as conflicting in the Any
                // below.
                Model.Entity.Pallet.ExternalReference = value;
                // Copies to every row only when no other row holds a different non-empty
                // reference; any conflicting one stops the copy.
                if (!((DynaTransformationProductTransactionRowPalletsInnerEditableListViewModel)this.SourceInnerEditableListViewModel).TransformationProductTransactionRowPalletCollectionItemViewModels.Any(x => x.Model.Entity.Pallet.ExternalReference != null && x.Model.Entity.Pallet.ExternalReference != string.Empty && x.Model.Entity.Pallet.ExternalReference != value))
                {
                    // The loop also reaches this row, so each row, this one too, gets a change
                    // notification.
                    foreach (DynaTransformationProductTransactionRowPalletCollectionItemViewModel item in ((DynaTransformationProductTransactionRowPalletsInnerEditableListViewModel)this.SourceInnerEditableListViewModel).TransformationProductTransactionRowPalletCollectionItemViewModels)
                    {
                        // Example: rows hold null, "" and "A" and this one is set to "A"; no row
                        // differs, so all become "A". If another row holds "B", only this row
                        // changes. Clearing to "" while another row holds "A" also clears only
                        // this row.
                        item.Model.Entity.Pallet.ExternalReference = this.Model.Entity.Pallet.ExternalReference;
                        item.NotifyPropertyChanged("ExternalReference");
                    }
                }
                // When the copy is blocked, this is the only notification raised.
                this.NotifyPropertyChanged("ExternalReference");
            }
        }

        /// <summary>
        /// The constructor writes this field directly, so no load runs when a row starts checked.
        /// </summary>
        private bool _isChecked;
        public bool IsChecked
        {
            get { return _isChecked; }
            set
            {
                // The field is set before loading or unloading, so it already holds the new value
                // while RowPalletLoad or RowPalletUnload runs.
                _isChecked = value;
                if (_isChecked)
                {
                    // Checking loads the pallet onto the transaction row; unchecking unloads it.
                    this.Model.RowPalletLoad(this.DbContext, ((DynaTransformationProductTransactionRowPalletsInnerEditableListViewModel)this.SourceInnerEditableListViewModel).ProductTransactionRow);
                }
                else
                {
                    // This uses the row's shared DbContext, unlike the quantity conversions, which
                    // open their own context.
                    var pallet = this.Model.RowPalletUnload(this.DbContext, ((DynaTransformationProductTransactionRowPalletsInnerEditableListViewModel)this.SourceInnerEditableListViewModel).ProductTransactionRow);
                    // After unloading, the row is rebuilt around the pallet returned, so its
                    // bindings show that state.
                    if(pallet != null)
                        this.Model = new DynaTransformationProductTransactionRowPalletModel(pallet);
                }
                this.NotifyPropertyChanged("IsChecked");
            }
        }

        /// <summary>
        /// Null or 0 CQControlId means no quality check is recorded, so all three state flags are
        /// false.
        /// </summary>
        public bool IsCQControlHandeld { get { return (this.Model != null && this.Model.Pallet != null && !this.Model.Pallet.CQControlId.IsNullOrZero()); } }
        /// <summary>
        /// IsCQControlHandeld is evaluated first, so a null Model or Pallet gives false here
        /// instead of throwing.
        /// </summary>
        public bool IsCQControlToCheck { get { return (IsCQControlHandeld && this.Model.Pallet.CQControlId == PalletModel.ToCheckCQControlId); } }
        public bool IsCQControlSuitable { get { return (IsCQControlHandeld && this.Model.Pallet.CQControlId == PalletModel.SuitableCQControlId); } }
        public bool IsCQControlUnsuitable { get { return (IsCQControlHandeld && this.Model.Pallet.CQControlId == PalletModel.UnsuitableCQControlId); } }



        /// <summary>
        /// Never written to the entity. It is derived from the main quantity in the constructor and
        /// in the Quantity setter, and is overwritten whenever Quantity is set.
        /// </summary>
        private decimal _alternativeQuantity;
        public decimal AlternativeQuantity
        {
            get 
            {
                return _alternativeQuantity;
            }
            set 
            {
                // The typed alternative value is kept unrounded; only the derived main quantity is
                // rounded.
                _alternativeQuantity = value;
                using (ErpDatabaseContainer dbContextVariant = new ErpDatabaseContainer(Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    var transactionRow = ((DynaTransformationProductTransactionRowPalletsInnerEditableListViewModel)this.SourceInnerEditableListViewModel).ProductTransactionRow;
                    // Same decimals rule as the Quantity setter: the product group's
                    // DecimalsNumber, or 2 without a product.
                    var decimalsNumber = !((int?)Model.Pallet.ProductId).IsNullOrZero() ? dbContextVariant.Products.Include(nameof(Product.ProductGroup)).Where(x => x.Id == this.Model.Pallet.ProductId).AsNoTracking().First().ProductGroup.DecimalsNumber : 2;
                    // Reverse of the Quantity conversion, from alternative unit to main unit,
                    // rounded the same way.
                    this.Model.Entity.Quantity = Math. Round(MeasureUnitModel.ConvertTo(Model.Pallet.ProductId, 
                                                                                        transactionRow.AlternativeMeasureUnitId, 
                                                                                        transactionRow.MainMeasureUnitId, 
                                                                                        transactionRow.Dimension1, 
                                                                                        transactionRow.Dimension2, 
                                                                                        transactionRow.Grammage ?? 0, 
                                                                                        this._alternativeQuantity, 0m), decimalsNumber);
                    // The pallet mirrors the row quantity here too, as in the Quantity setter.
                    // Writing the entity directly avoids re-entering Quantity's conversion.
                    this.Model.Entity.Pallet.Quantity = this.Model.Entity.Quantity;

                }
                
                // Notified in the reverse order of the Quantity setter; both values changed either
                // way.
                this.NotifyPropertyChanged("AlternativeQuantity");
                this.NotifyPropertyChanged("Quantity");
                ((DynaTransformationProductTransactionRowPalletsInnerEditableListViewModel)this.SourceInnerEditableListViewModel).PalletQuantityChanged();
            }
        }



        /// <summary>
        /// The list passed to the base constructor is the one every member later reads through
        /// SourceInnerEditableListViewModel.
        /// </summary>
        public DynaTransformationProductTransactionRowPalletCollectionItemViewModel(
            DynaTransformationProductTransactionRowPalletModel model, 
            DynaWindow window, 
            ErpDatabaseContainer dbContext, 
            DynaTransformationProductTransactionRowPalletsInnerEditableListViewModel transformationProductTransactionRowPalletsInnerEditableListViewModel)
            : base(model, window, dbContext, transformationProductTransactionRowPalletsInnerEditableListViewModel)
        {
            // Out of load mode, a row starts checked when its entity is already among the
            // transaction row's pallets; the field is set so the load in IsChecked does not run.
            if (!((DynaTransformationProductTransactionRowPalletsInnerEditableListViewModel)this.SourceInnerEditableListViewModel).TransformationProductTransactionRowModel.IsModeLoad.Value)
            {
                // In load mode this check is skipped, so every row starts unchecked.
                if (((DynaTransformationProductTransactionRowPalletsInnerEditableListViewModel)this.SourceInnerEditableListViewModel).ProductTransactionRow.ProductTransactionRowPallets.Contains(this.Model.Entity))
                {
                    this._isChecked = true;
                }
            }
            // The alternative quantity starts from the stored main quantity, converted as in Quantity.
            if (this.Model.Pallet != null)
            {
                // Reached only when a pallet is present; without one, the alternative quantity
                // stays 0 until Quantity is set.
                using (ErpDatabaseContainer dbContextVariant = new ErpDatabaseContainer(Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    var transactionRow = ((DynaTransformationProductTransactionRowPalletsInnerEditableListViewModel)this.SourceInnerEditableListViewModel).ProductTransactionRow;
                    var decimalsNumber = !((int?)Model.Pallet.ProductId).IsNullOrZero() ? dbContextVariant.Products.Include(nameof(Product.ProductGroup)).Where(x => x.Id == this.Model.Pallet.ProductId).AsNoTracking().First().ProductGroup.DecimalsNumber : 2;
                    // Math.Round on a decimal rounds a midpoint to even, so a converted 12.345
                    // with 2 decimals becomes 12.34, while 12.3456 becomes 12.35.
                    this._alternativeQuantity = Math.Round(MeasureUnitModel.ConvertTo(Model.Pallet.ProductId,
                                                                                        transactionRow.MainMeasureUnitId,
                                                                                        transactionRow.AlternativeMeasureUnitId,
                                                                                        transactionRow.Dimension1,
                                                                                        transactionRow.Dimension2,
                                                                                        transactionRow.Grammage ?? 0,
                                                                                        this.Model.Entity.Quantity,
                                                                                        0m), decimalsNumber);
                }
            }
        }
    }
}
