/*
 * Builds one new product transaction row for an existing transformation transaction in a dialog.
 * The user picks a product, optionally narrowed by product group, and the row's quantity comes
 * from a total weight computed over the transaction's rows with negative MainQuantity.
 * ProductGroupId and the product search list keep each other in step: picking a product sets the
 * group, and changing the group drops a product from another group. Saving copies product data
 * onto the row, converts the weight into the product's units and writes through the DbContext
 * passed to the constructor. It then makes the source list rebuild and closes the window, while a
 * validation tick keeps re-checking whether saving is allowed.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels
{
    internal class DynaTransformationProductTransactionWastesViewModel : BaseViewModel
    {
        /// <summary>
        /// Created on first read; OnValidationTickElapsed re-runs its can-execute check.
        /// </summary>
        private DelegateCommand _innerDialogsSaveCommand;
        private int? _productGroupId;
        private ProductsSearchListViewModel _productsSearchListViewModel;
        private Dictionary<int, string> _productGroupComboItems;
        private DynaTransformationProductTransactionRowsInnerEditableListViewModel _sourceInnerEditableListViewModel;
        private ProductTransactionRowModel _productTransactionRowModel;
        private decimal _weight;

        public DelegateCommand InnerDialogsSaveCommand
        {
            get
            {
                if (_innerDialogsSaveCommand == null)
                    _innerDialogsSaveCommand = new DelegateCommand(param => InnerDialogsSave(param), param => CanInnerDialogsSave(param));
                return _innerDialogsSaveCommand;
            }
        }

        public int? ProductGroupId
        {
            get => _productGroupId;
            set
            {
                _productGroupId = value;

                // The chosen product is cleared only when it belongs to a different group than the
                // one just set. When the search list sets the group from its own selection, the
                // groups match and nothing is cleared, so the two handlers don't loop. Resetting
                // ProductId to 0 keeps CanInnerDialogsSave false until a new product is picked.
                if (!ProductsSearchListViewModel.SelectedModel.NullReference() && _productGroupId.HasValue && _productGroupId != ProductsSearchListViewModel.SelectedModel.Entity.ProductGroupId)
                {
                    // The filter text is captured before the selection is cleared and written back
                    // before Filter runs, so the re-run search keeps the user's text while the new
                    // group restriction applies.
                    string mixedFilterString = ProductsSearchListViewModel.FilterViewModel.MixedFilterString;
                    ProductsSearchListViewModel.SelectedModel = null;
                    ProductTransactionRowModel.Entity.ProductId = 0;
                    ProductsSearchListViewModel.FilterViewModel.MixedFilterString = mixedFilterString;
                    ProductsSearchListViewModel.Filter();
                }

                NotifyPropertyChanged(nameof(ProductGroupId));
            }
        }

        public ProductsSearchListViewModel ProductsSearchListViewModel
        {
            get
            {
                if (_productsSearchListViewModel == null)
                {
                    _productsSearchListViewModel = new ProductsSearchListViewModel(Window);
                    // Hides products whose group has IsUdcHandled set. A null or 0 ProductGroupId
                    // means no group restriction; any other value limits results to that group.
                    // The lambda reads the ProductGroupId property, so each query uses its value
                    // at that moment.
                    _productsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => !x.ProductGroup.IsUdcHandled && (ProductGroupId == 0 || ProductGroupId == null || x.ProductGroupId == ProductGroupId));

                    _productsSearchListViewModel.OnSelectedModelChanged += productModel =>
                    {
                        if (!productModel.NullReference())
                            ProductGroupId = productModel.Entity.ProductGroupId;
                    };
                }

                return _productsSearchListViewModel;
            }
        }

        public Dictionary<int, string> ProductGroupComboItems
        {
            get
            {
                // Loaded once and cached, with group Ids as keys and Code and Description joined
                // as values: Code "A1" with Description "Film" shows as "A1 - Film". Deleted
                // groups and groups with IsUdcHandled are left out, matching the search list's
                // restriction.
                if (_productGroupComboItems == null)
                    using (ProductGroupModel productGroupModel = new ProductGroupModel())
                        _productGroupComboItems = productGroupModel.GetEntities(x => !x.IsUdcHandled && !x.IsDeleted).Select(x => new { x.Id, x.Code, x.Description }).ToDictionary(x => x.Id, x => x.Code + " - " + x.Description);
                return _productGroupComboItems;
            }
        }

        public DynaTransformationProductTransactionModel Model { get; set; }

        public DynaTransformationProductTransactionRowsInnerEditableListViewModel SourceInnerEditableListViewModel
        {
            get => _sourceInnerEditableListViewModel;
            set
            {
                _sourceInnerEditableListViewModel = value;
                NotifyPropertyChanged(nameof(SourceInnerEditableListViewModel));
            }
        }

        /// <summary>
        /// The row this dialog builds and saves; on first read a fresh, unsaved entity is wrapped.
        /// </summary>
        public ProductTransactionRowModel ProductTransactionRowModel
        {
            get
            {
                if (_productTransactionRowModel == null)
                    _productTransactionRowModel = new ProductTransactionRowModel(new ProductTransactionRow());
                return _productTransactionRowModel;
            }
            set
            {
                _productTransactionRowModel = value;
                NotifyPropertyChanged(nameof(ProductTransactionRowModel));
            }
        }

        public decimal Weight
        {
            get
            {
                // Zero doubles as "not computed yet". A total that comes out zero is recalculated,
                // database queries included, on every read, and CanInnerDialogsSave reads it on
                // each validation tick. A nonzero total is kept for the life of the view model.
                if (_weight == 0)
                    using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Only non-deleted rows of this transaction with a negative MainQuantity
                        // are counted. The includes supply the product group and the Bom details
                        // used below.
                        List<ProductTransactionRow> productTransactionRows = dbContext.ProductTransactionRows.
                            Include("Product.ProductGroup").Include("Product.Boms.BomDetail").Where(x => x.ProductTransactionId == Model.Entity.Id && x.MainQuantity < 0 && !x.IsDeleted).AsNoTracking().ToList();

                        foreach (ProductTransactionRow productTransactionRow in productTransactionRows)
                        {
                            Bom bom = productTransactionRow.Product.Boms.FirstOrDefault(x => !x.IsDeleted);

                            if (!bom.NullReference())
                            {
                                // When the product has a non-deleted Bom, its detail's ConaiWeight
                                // is used: a MainQuantity of -5 with ConaiWeight 200 adds 5 × 200
                                // / 1000 = 1.
                                _weight += Math.Abs(productTransactionRow.MainQuantity) * bom.BomDetail.ConaiWeight / 1000;
                            }
                            else
                            {
                                int productTransactionRowProductProductGroupDecimalsNumber = productTransactionRow.Product.ProductGroup.DecimalsNumber;
                                // First throws if no non-deleted measure unit has code "KG"; this
                                // lookup repeats for each row without a Bom.
                                int kgMeasureUnitId = dbContext.MeasureUnits.Where(x => x.Code == "KG" && !x.IsDeleted).AsNoTracking().First().Id;

                                // Otherwise the absolute quantity is converted from the row's main
                                // unit to the KG unit, rounded to the product group's
                                // DecimalsNumber, and then added.
                                _weight += Math.Round(MeasureUnitModel.ConvertTo(productTransactionRow.ProductId, productTransactionRow.MainMeasureUnitId, kgMeasureUnitId, productTransactionRow.Dimension1, 
                                    productTransactionRow.Dimension2, productTransactionRow.Grammage.GetValueOrDefault(), Math.Abs(productTransactionRow.MainQuantity), 0), productTransactionRowProductProductGroupDecimalsNumber);
                            }
                        }
                    }

                return _weight;
            }
        }

        /// <summary>
        /// The dialog shares the caller's DbContext and takes the transaction model from the source
        /// list, so the saved row goes into the context that list was built with.
        /// </summary>
        public DynaTransformationProductTransactionWastesViewModel(DynaTransformationProductTransactionRowsInnerEditableListViewModel sourceInnerEditableListViewModel, ErpDatabaseContainer dbContext) : base(true)
        {
            Model = sourceInnerEditableListViewModel.TransformationProductTransactionModel;
            this.DbContext = dbContext;
            SourceInnerEditableListViewModel = sourceInnerEditableListViewModel;
        }

        /// <summary>
        /// Nothing in this dialog is refreshed when the culture changes.
        /// </summary>
        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, PropertyChangedEventArgs args)
        {
        }

        #region Inner Dialogs

        /// <summary>
        /// Saving is enabled only once a product is chosen and the computed weight is positive.
        /// </summary>
        private bool CanInnerDialogsSave(object param) => !ProductTransactionRowModel.Entity.ProductId.IsNullOrZero() && this.Weight > 0;

        private void InnerDialogsSave(object param)
        {
            // First throws if the chosen product no longer exists.
            Product product = DbContext.Products.Include(nameof(Product.ProductGroup)).Where(x => x.Id == ProductTransactionRowModel.Entity.ProductId).AsNoTracking().First();

            ProductTransactionRowModel.Entity.ProductTransactionId = Model.Entity.Id;
            // The transaction is loaded through the shared context together with its rows, so the
            // new row is tied to a tracked instance.
            ProductTransactionRowModel.Entity.ProductTransaction = DbContext.ProductTransactions.Include(nameof(ProductTransaction.ProductTransactionRows)).Where(x => x.Id == Model.Entity.Id).First();
            ProductTransactionRowModel.Entity.Description1 = product.Description1;
            ProductTransactionRowModel.Entity.Description2 = product.Description2;
            ProductTransactionRowModel.Entity.Description3 = product.Description3;
            ProductTransactionRowModel.Entity.Dimension1 = product.Dimension1.GetValueOrDefault();
            ProductTransactionRowModel.Entity.Dimension2 = product.Dimension2.GetValueOrDefault();
            ProductTransactionRowModel.Entity.Dimension3 = product.Dimension3.GetValueOrDefault();
            ProductTransactionRowModel.Entity.MainMeasureUnitId = product.MainMeasureUnitId;
            ProductTransactionRowModel.Entity.AlternativeMeasureUnitId = product.AlternativeMeasureUnitId;
            ProductTransactionRowModel.Entity.Grammage = product.Grammage.GetValueOrDefault();
            ProductTransactionRowModel.Entity.ProductCategoryId = product.ProductCategoryId;
            ProductTransactionRowModel.Entity.VatId = product.VatId;
            ProductTransactionRowModel.Entity.ConaiId = product.ConaiId;
            ProductTransactionRowModel.Entity.ConaiWeight = product.ConaiWeight;
            ProductTransactionRowModel.Entity.CertificationId = product.CertificationId;

            int productProductGroupDecimalsNumber = product.ProductGroup.DecimalsNumber;
            int kgMeasureUnitId = DbContext.MeasureUnits.Where(x => x.Code == "KG" && !x.IsDeleted).AsNoTracking().First().Id;

            // Here the KG unit comes before the row's unit, the reverse of the Weight getter, so
            // the total weight is turned into the product's main unit. Math.Round on decimal uses
            // banker's rounding, so with DecimalsNumber 2 a result of 2.125 is stored as 2.12.
            ProductTransactionRowModel.Entity.MainQuantity = Math.Round(MeasureUnitModel.ConvertTo(ProductTransactionRowModel.Entity.ProductId, kgMeasureUnitId, ProductTransactionRowModel.Entity.MainMeasureUnitId, ProductTransactionRowModel.Entity.Dimension1, 
                ProductTransactionRowModel.Entity.Dimension2, ProductTransactionRowModel.Entity.Grammage.GetValueOrDefault(), Math.Abs(this.Weight), 0), productProductGroupDecimalsNumber);

            // The same weight is converted into the alternative unit, with the same rounding.
            ProductTransactionRowModel.Entity.AlternativeQuantity = Math.Round(MeasureUnitModel.ConvertTo(ProductTransactionRowModel.Entity.ProductId, kgMeasureUnitId, ProductTransactionRowModel.Entity.AlternativeMeasureUnitId, ProductTransactionRowModel.Entity.Dimension1,
                ProductTransactionRowModel.Entity.Dimension2, ProductTransactionRowModel.Entity.Grammage.GetValueOrDefault(), Math.Abs(this.Weight), 0), productProductGroupDecimalsNumber);

            // The row is added only when the context does not track it yet, so a row already
            // tracked is not added a second time.
            if (DbContext.Entry(ProductTransactionRowModel.Entity).State == System.Data.Entity.EntityState.Detached)
                DbContext.ProductTransactionRows.Add(ProductTransactionRowModel.Entity);

            // Reloading the rows first makes the count reflect what the database holds. RowNumber
            // is the number of the transaction's rows whose IsPalletMovement value matches the new
            // row's.
            DbContext.Entry(Model.Entity).Collection(x => x.ProductTransactionRows).Load();
            ProductTransactionRowModel.Entity.RowNumber = Model.Entity.ProductTransactionRows.Where(x => x.IsPalletMovement == ProductTransactionRowModel.Entity.IsPalletMovement).Count();

            DbContext.SaveChanges();

            // The source list's own context reloads the rows. Clearing ModelsList and raising its
            // change notification makes the list rebuild before the dialog closes.
            SourceInnerEditableListViewModel.DbContext.Entry(SourceInnerEditableListViewModel.TransformationProductTransactionModel.Entity).Collection(x => x.ProductTransactionRows).Load();

            SourceInnerEditableListViewModel.ModelsList = null;
            SourceInnerEditableListViewModel.NotifyPropertyChanged(nameof(SourceInnerEditableListViewModel.ModelsList));
            Window.Close();
        }

        #endregion Inner Dialogs

        public override Task OnValidationTickElapsed()
        {
            // Re-evaluates CanInnerDialogsSave on each tick, so the save command's enabled state
            // follows the current product and weight.
            InnerDialogsSaveCommand.RaiseCanExecuteChanged();
            return base.OnValidationTickElapsed();
        }
    }
}
