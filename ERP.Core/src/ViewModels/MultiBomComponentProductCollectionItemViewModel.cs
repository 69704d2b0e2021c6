/*
 * Row view model for one product consumed by a multi-BOM transformation transaction. On
 * construction it looks up the pallets of the selected product available at the transaction's date
 * and deposit. It adds one transaction row per production order row found, each wrapped in a child
 * row view model. It compares the quantity the product should supply (quantity to produce times
 * ratio) with the pallet quantities chosen in its rows. The child rows report changes back through
 * PalletQuantityChanged.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Database;
using ERP.Domain;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ERP.Core.ViewModels
{
    public class MultiBomComponentProductCollectionItemViewModel : BaseCollectionItemViewModel<ProductModel, Product>
    {
        private System.Collections.ObjectModel.ObservableCollection<MultiBomProductTransactionRowCollectionItemViewModel> _multiBomProductTransactionRowCollectionItemViewModels;
        private ProductModel _selectedModel;
        /// <summary>
        /// The shared transaction; generated rows are added to its entity's row collection.
        /// </summary>
        private DynaTransformationProductTransactionModel _multiBomProductTransactionModel;
        private decimal _stock;
        private int _quantityToProduce;
        private Decimal _ratio;
        public System.Collections.ObjectModel.ObservableCollection<MultiBomProductTransactionRowCollectionItemViewModel> MultiBomProductTransactionRowCollectionItemViewModels
        {
            get
            {
                if (_multiBomProductTransactionRowCollectionItemViewModels == null)
                {
                    _multiBomProductTransactionRowCollectionItemViewModels = new System.Collections.ObjectModel.ObservableCollection<MultiBomProductTransactionRowCollectionItemViewModel>();
                }
                return _multiBomProductTransactionRowCollectionItemViewModels;
            }
            set { _multiBomProductTransactionRowCollectionItemViewModels = value; NotifyPropertyChanged("MultiBomProductTransactionRowCollectionItemViewModels"); }
        }
        public ProductModel SelectedModel
        {
            get { return _selectedModel; }
            set { _selectedModel = value; NotifyPropertyChanged("SelectedModel"); }
        }
        public DynaTransformationProductTransactionModel MultiBomProductTransactionModel
        {
            get { return _multiBomProductTransactionModel; }
            set { _multiBomProductTransactionModel = value; NotifyPropertyChanged("MultiBomProductTransactionModel"); }
        }
        public decimal Stock
        {
            get { return _stock; }
            set { _stock = value; NotifyPropertyChanged("Stock"); }
        }
        public int QuantityToProduce
        {
            get { return _quantityToProduce; }
            set { _quantityToProduce = value; NotifyPropertyChanged("QuantityToProduce"); }
        }
        public Decimal Ratio
        {
            get { return _ratio; }
            set { _ratio = value; NotifyPropertyChanged("Ratio"); }
        }
        public decimal MultiBomComponentAvailableQuantity
        {
            get
            {

                // For example, QuantityToProduce 10 with Ratio 2.5 gives 25. The value is computed
                // on each read and has no own change notification.
                return ((decimal)QuantityToProduce * Ratio);

            }
        }
        public decimal TotalPalletQuantity
        {
            get
            {
                // Sum over all child rows, computed on each read; it is refreshed through
                // PalletQuantityChanged.
                return MultiBomProductTransactionRowCollectionItemViewModels.Sum(x => x.TotalPalletQuantity);
            }
        }
        /// <summary>
        /// 0 when the pallets match the required quantity, 1 when they exceed it and 2 when they
        /// fall short. With 25 required and 30 on pallets, the result is 1.
        /// </summary>
        public int IsTotalQuantityAligned
        {
            get
            {
                if (MultiBomComponentAvailableQuantity == TotalPalletQuantity)
                    return 0;
                if (MultiBomComponentAvailableQuantity < TotalPalletQuantity)
                    return 1;
                return 2;
            }
        }
        /// <summary>
        /// Passed to the pallet lookup to narrow which pallets are available.
        /// </summary>
        public int? MultiBomProductionOrderRowId { get; set; }
        /// <summary>
        /// The transaction model and production order row id must be set before
        /// GenerateProductTransactionRows runs, because it reads both.
        /// </summary>
        public MultiBomComponentProductCollectionItemViewModel(ProductModel model, DynaWindow window, ErpDatabaseContainer dbContext, DynaTransformationProductTransactionModel multiBomProductTransactionModel, int? multiBomProductionOrderRowId) : base(model, window, dbContext) {
            SelectedModel = model;
            MultiBomProductTransactionModel = multiBomProductTransactionModel;
            MultiBomProductionOrderRowId = multiBomProductionOrderRowId;
            GenerateProductTransactionRows();
        }
        /// <summary>
        /// Does not clear existing rows, so calling it again adds another set to both the
        /// transaction and this view model.
        /// </summary>
        public void GenerateProductTransactionRows()
        {

            // Pallets of the selected product available at the transaction's document date and
            // deposit.
            IQueryable<Pallet> availablePalletsInWarehouses =
                    ProductModel.GetAvailablePallets(
                        SelectedModel.Entity.Id,
                        MultiBomProductTransactionModel.Entity.DocumentDate,
                        MultiBomProductTransactionModel.Entity.DepositId,
                        DbContext,
                        MultiBomProductionOrderRowId
                    );

            if (availablePalletsInWarehouses.Count() > 0)
            {
                // One row is made per distinct production order row. Pallets with no production
                // order row share a single null key.
                IEnumerable<int?> ids = availablePalletsInWarehouses.Select(x => x.ProductionOrderRowId).Distinct();
                foreach (int? productionOrderRowId in ids)
                {
                    Product product = SelectedModel.Entity;
                    List<Pallet> productionOrderRowPallets = availablePalletsInWarehouses.Where(x => x.ProductionOrderRowId == productionOrderRowId).ToList();

                    // The row copies the product's descriptive, unit, tax and CONAI data. Missing
                    // dimensions become 0.
                    ProductTransactionRow productTransactionRowModel = new ProductTransactionRow
                    {
                        ProductTransaction = MultiBomProductTransactionModel.Entity,
                        IsClosed = false,
                        ProductionOrderRowId = productionOrderRowId,
                        ProductId = product.Id,
                        Description1 = product.Description1,
                        Description2 = product.Description2,
                        Description3 = product.Description3,
                        Dimension1 = product.Dimension1.GetValueOrDefault(),
                        Dimension2 = product.Dimension2.GetValueOrDefault(),
                        Dimension3 = product.Dimension3.GetValueOrDefault(),
                        MainMeasureUnitId = product.MainMeasureUnitId,
                        AlternativeMeasureUnitId = product.AlternativeMeasureUnitId,
                        Grammage = product.Grammage,
                        IsDeleted = false,
                        ProductCategoryId = product.ProductCategoryId,
                        VatId = product.VatId,
                        ConaiId = product.ConaiId,
                        ConaiWeight = product.ConaiWeight,
                        IsPalletMovement = false,
                        CreationDate = DateTime.Now,
                    };

                    // The row is attached to the transaction before numbering, so the row number
                    // reflects its place among all rows of the transaction.
                    MultiBomProductTransactionModel.Entity.ProductTransactionRows.Add(productTransactionRowModel);
                    // Numbers are 1-based: a row added to a transaction that already has two rows
                    // gets number 3.
                    productTransactionRowModel.RowNumber = MultiBomProductTransactionModel.Entity.ProductTransactionRows.IndexOf(productTransactionRowModel) + 1;

                    DynaTransformationProductTransactionRowModel transformationProductTransactionRowModel = new DynaTransformationProductTransactionRowModel(productTransactionRowModel)
                    {
                        IsModeLoad = false,
                    };

                    // PalletQuantityChanged is passed as a callback, so edits in the child row
                    // refresh this item's totals.
                    MultiBomProductTransactionRowCollectionItemViewModel multiBomProductTransactionRowCollectionItemViewModel = new MultiBomProductTransactionRowCollectionItemViewModel(
                                            transformationProductTransactionRowModel,
                                            Window,
                                             DbContext,
                                             PalletQuantityChanged
                                        );
                    // The child row can use up to the summed quantity of the pallets of its
                    // production order row. For pallets of 40 and 60, that is 100.
                    multiBomProductTransactionRowCollectionItemViewModel.AvailablePalletQuantity = productionOrderRowPallets.Sum(x => x.Quantity);
                    MultiBomProductTransactionRowCollectionItemViewModels.Add(multiBomProductTransactionRowCollectionItemViewModel);
                }
            }

        }
        /// <summary>
        /// Raises only the two change notifications; the values are recomputed when the bindings
        /// read them.
        /// </summary>
        public void PalletQuantityChanged()
        {
            NotifyPropertyChanged("TotalPalletQuantity");
            NotifyPropertyChanged("IsTotalQuantityAligned");
        }
    }
}
