/*
 * Represents one candidate corrugated-sheet row that can be transferred to an order, identified by
 * a production order row, a product and a balance that caps the quantity a user may pick. Related
 * data is read through properties that each open their own short-lived database context. Product,
 * production order row, qualities, scores and stock product are cached after the first non-null
 * load; Requirement and ValuePerUnit query again on every read. The comparison properties measure
 * this row against the product and quality of SourceViewModel.ViewModel, and Affinity counts the
 * exact matches. Changing SelectedQuantity pushes notifications back to SourceViewModel, so it
 * must be set first.
 */
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Data.Entity;
using System.Linq;

namespace ERP.Core.ViewModels
{
    public class CorrugatedSheetTransferViewModel : BaseEntity
    {
        /// <summary>
        /// Parent list; its ViewModel supplies the target product, quality and scores, and its
        /// IsCertificationIdMandatory flag drives the certification checks.
        /// </summary>
        public CorrugatedSheetOrderTransfersViewModel SourceViewModel { get; set; }

        private int _productionOrderRowId;
        public int ProductionOrderRowId
        {
            get { return _productionOrderRowId; }
            set
            {
                _productionOrderRowId = value;
                NotifyPropertyChanged(nameof(ProductionOrderRowId));
            }
        }

        private int _productId;
        public int ProductId
        {
            get { return _productId; }
            set
            {
                _productId = value;
                NotifyPropertyChanged(nameof(ProductId));
            }
        }

        private Product _product;
        /// <summary>
        /// Loaded once with Certification and ProductGroup included, because StockProduct and the
        /// comparisons read those after the context is disposed. First throws when no product has
        /// ProductId. Assigning a product does not change ProductId.
        /// </summary>
        public Product Product
        {
            get
            {
                if (_product == null)
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        _product = dbContext.Products
                                            .Include(x => x.Certification)
                                            .Include(x => x.ProductGroup)
                                            .First(x => x.Id == ProductId);
                    }
                }
                return _product;
            }
            set
            {
                _product = value;
                NotifyPropertyChanged(nameof(Product));
            }
        }

        /// <summary>
        /// Not cached, so each read queries. An inbound-treatment row with positive quantity wins;
        /// otherwise a transformation-treatment row is used. The row's value amount is divided by
        /// its main quantity, e.g. 500 over 200 units gives 2.5. With no matching row the result is
        /// 0.
        /// </summary>
        public decimal ValuePerUnit
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    var existingRow = dbContext.ProductTransactionRows.FirstOrDefault(x => x.ProductionOrderRowId == this.ProductionOrderRowId &&
                                                                                           x.ProductId == this.ProductId &&
                                                                                           x.MainQuantity > 0 &&
                                                                                           x.ProductTransaction.TransactionType.TreatmentId == Domain.ComboBoxItems.TransactionTypeTreatments.InboundTreatmentId);

                    if (existingRow == null)
                    {
                        existingRow = dbContext.ProductTransactionRows.FirstOrDefault(x => x.ProductionOrderRowId == this.ProductionOrderRowId &&
                                                                                           x.ProductId == this.ProductId &&
                                                                                           x.ProductTransaction.TransactionType.TreatmentId == Domain.ComboBoxItems.TransactionTypeTreatments.TransformationTreatmentId &&
                                                                                           x.MainQuantity > 0);
                    }

                    if (existingRow != null)
                    {
                        if (existingRow.MainQuantity == 0)
                        {
                            return 0;
                        }

                        var model = new Core.Models.ProductTransactionRowModel(existingRow);

                        var amount = model.ProductValueRowAmount;

                        return amount / model.Entity.MainQuantity;
                    }

                    return 0;
                }
            }
        }

        /// <summary>
        /// Writing the field directly skips the clamping and the notifications done by the setter.
        /// </summary>
        public decimal _selectedQuantity;
        public decimal SelectedQuantity
        {
            get { return _selectedQuantity; }
            set
            {
                // The value is taken as absolute first and then capped at Balance, e.g. -40 with a
                // balance of 25 becomes 25.
                _selectedQuantity = value;

                if (value < 0)
                {
                    _selectedQuantity = Math.Abs(value);
                }

                if (_selectedQuantity > Balance)
                {
                    _selectedQuantity = Balance;
                }

                // The parent re-reads its selected rows and re-checks whether saving is allowed.
                // Without a SourceViewModel this throws, so instances built with the
                // three-argument constructor cannot take a quantity.
                NotifyPropertyChanged(nameof(SelectedQuantity));

                SourceViewModel.NotifyPropertyChanged(nameof(SourceViewModel.SelectedProductionOrderRows));
                SourceViewModel.SaveCommand.RaiseCanExecuteChanged();
            }
        }

        private decimal _balance;
        /// <summary>
        /// Changing Balance later does not re-clamp a quantity that was already selected.
        /// </summary>
        public decimal Balance
        {
            get { return _balance; }
            set
            {
                _balance = value;
                NotifyPropertyChanged(nameof(Balance));
            }
        }

        /// <summary>
        /// Returns the first non-deleted requirement for this order row and product, or null, fresh
        /// from the database each time.
        /// </summary>
        public Requirement Requirement
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    return dbContext.Requirements.FirstOrDefault(x => x.ProductionOrderRowId == this.ProductionOrderRowId && x.ProductId == this.ProductId && x.IsDeleted == false);
                }
            }
        }

        ProductionOrderRow _productionOrderRow;
        /// <summary>
        /// Read-only and loaded once, with the order's customer included.
        /// </summary>
        public ProductionOrderRow ProductionOrderRow
        {
            get
            {
                if (_productionOrderRow == null)
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        _productionOrderRow = dbContext.ProductionOrderRows
                                                       .Include(x => x.Order.Customer)
                                                       .First(x => x.Id == this.ProductionOrderRowId);
                    }
                }

                return _productionOrderRow;
            }
        }

        Quality _detailedQuality;
        /// <summary>
        /// Loaded with flute definition and outer liner colour item included. When CartonQuality
        /// yields 0 the field stays null, so each later read queries again.
        /// </summary>
        public Quality DetailedQuality
        {
            get
            {
                if (_detailedQuality == null)
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        var qualityId = CartonQuality(this.ProductId, dbContext);

                        // The int is cast to int? only to use the IsNullOrZero extension; since it
                        // cannot be null, this reduces to a zero test.
                        if (!((int?)qualityId).IsNullOrZero())
                        {
                            _detailedQuality = dbContext.Qualities
                                                        .Include(x => x.FluteDefinition)
                                                        .Include(x => x.Outerliner.ColorIdComboBoxItem)
                                                        .First(x => x.Id == qualityId);
                        }
                    }
                }

                return _detailedQuality;
            }
        }

        Quality _quality;
        /// <summary>
        /// Lighter load than DetailedQuality: only Outerliner is included, which is what
        /// IsQualityAvailable reads for the colour.
        /// </summary>
        public Quality Quality
        {
            get
            {
                if (_quality == null)
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        var qualityId = CartonQuality(this.ProductId, dbContext);

                        if (!((int?)qualityId).IsNullOrZero())
                        {
                            _quality = dbContext.Qualities
                                                .Include(x => x.Outerliner)
                                                .First(x => x.Id == qualityId);
                        }
                    }
                }

                return _quality;
            }
        }

        public string _scores;
        /// <summary>
        /// Cached after the first non-null result from RequirementHelper.
        /// </summary>
        public string Scores
        {
            get
            {
                if (_scores == null)
                {
                    _scores = Domain.Helpers.RequirementHelper.GetCartonScores(this.ProductId);
                }

                return _scores;
            }
        }

        public Product _stockProduct;
        /// <summary>
        /// Finds the stock product that corresponds to this row, loaded once and kept while
        /// non-null.
        /// </summary>
        public Product StockProduct
        {
            get
            {
                if (_stockProduct == null)
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // A product whose group already has stock treatment is its own stock
                        // product.
                        if (Product.ProductGroup.TreatmentId == Domain.ComboBoxItems.ProductGroupTreatments.Stock)
                        {
                            _stockProduct = Product;
                        }

                        else
                        {
                            // Sheet details are matched on width and length against the target
                            // product's Dimension1 and Dimension2 and on the target quality. When
                            // certification is mandatory, the candidate's certification must equal
                            // both this product's and the target's.
                            var productSheetDetails = dbContext.ProductSheetDetails
                                                               .Include(x => x.Product)
                                                               .Include(x => x.ProductSheetDetailScoreTypes)
                                                               .Where(x => x.IsDeleted == false &&
                                                                           x.SheetWidth == (decimal)SourceViewModel.ViewModel.Product.Dimension1 &&
                                                                           x.SheetLength == (decimal)SourceViewModel.ViewModel.Product.Dimension2 &&
                                                                           x.QualityId == SourceViewModel.ViewModel.Quality.Id &&
                                                                           (SourceViewModel.IsCertificationIdMandatory == false || (x.Product.CertificationId == Product.CertificationId && x.Product.CertificationId == SourceViewModel.ViewModel.Product.CertificationId))).ToList();

                            // Score matching runs after ToList on the loaded list: non-deleted
                            // score values are joined with "-", e.g. 10, 20 and 30 give
                            // "10-20-30", and compared with Scores. A detail with no live score
                            // types joins to an empty string. No match leaves null, and the search
                            // repeats on the next read.
                            _stockProduct = productSheetDetails.Where(x => string.Join("-", x.ProductSheetDetailScoreTypes.Where(xx => xx.IsDeleted == false)
                                                                                                                          .Select(xx => (xx.Value.ToString() ?? ""))
                                                                                                                          .DefaultIfEmpty(string.Empty)) == Scores)
                                                               .FirstOrDefault()?.Product;
                        }
                    }
                }

                return _stockProduct;
            }
        }

        public bool IsQualityEqual
        {
            get
            {
                return this.SourceViewModel.ViewModel.Quality.Id == this.Quality.Id;
            }
        }

        public bool IsDimension1Equal
        {
            get
            {
                return this.SourceViewModel.ViewModel.Product.Dimension1 == this.Product.Dimension1;
            }
        }

        public bool IsDimension2Equal
        {
            get
            {
                return this.SourceViewModel.ViewModel.Product.Dimension2 == this.Product.Dimension2;
            }
        }

        public bool IsScoresEqual
        {
            get
            {
                return this.SourceViewModel.ViewModel.Scores == this.Scores;
            }
        }

        public bool IsCertficationEqual
        {
            get
            {
                return this.SourceViewModel.ViewModel.Product.CertificationId == this.Product.CertificationId;
            }
        }

        public bool IsQualityAvailable
        {
            get
            {
                return this.SourceViewModel.ViewModel.Quality.FluteId == this.Quality.FluteId &&
                       this.SourceViewModel.ViewModel.Quality.Outerliner.ColorId == this.Quality.Outerliner.ColorId;
            }
        }

        public bool IsDimension1Available
        {
            get
            {
                return this.Product.Dimension1 >= this.SourceViewModel.ViewModel.Product.Dimension1;
            }
        }

        public bool IsDimension2Available
        {
            get
            {
                return this.Product.Dimension2 >= this.SourceViewModel.ViewModel.Product.Dimension2;
            }
        }

        public bool IsCertificationAvailable
        {
            get
            {
                if (SourceViewModel.IsCertificationIdMandatory == false)
                {
                    return true;
                }

                return this.IsCertficationEqual;
            }
        }

        public int Affinity
        {
            get
            {
                var affinityCount = 0;

                if (this.IsQualityEqual)
                {
                    affinityCount++;
                }

                if (this.IsDimension1Equal)
                {
                    affinityCount++;
                }

                if (this.IsDimension2Equal)
                {
                    affinityCount++;
                }

                if (this.IsCertficationEqual)
                {
                    affinityCount++;
                }

                return affinityCount;
            }
        }

        /// <summary>
        /// Leaves SourceViewModel null, so the comparisons, the SelectedQuantity setter and the
        /// non-stock branch of StockProduct cannot be used on such an instance.
        /// </summary>
        public CorrugatedSheetTransferViewModel(int productionOrderRowId, int productId, decimal balance)
        {
            this.ProductionOrderRowId = productionOrderRowId;
            this.ProductId = productId;
            this.Balance = balance;
        }

        /// <summary>
        /// SourceViewModel is assigned before Balance. The other setters only raise this object's
        /// own notifications and do not read it.
        /// </summary>
        public CorrugatedSheetTransferViewModel(CorrugatedSheetOrderTransfersViewModel sourceViewModel, int productionOrderRowId, int productId, decimal balance)
        {
            this.ProductionOrderRowId = productionOrderRowId;
            this.ProductId = productId;
            this.SourceViewModel = sourceViewModel;
            this.Balance = balance;
        }

        /// <summary>
        /// Resolves the quality id for a product within the caller's context. The production
        /// quality of the first non-deleted BOM component's BOM detail wins. Otherwise the quality
        /// of the first non-deleted sheet detail is used. 0 means neither exists, and callers treat
        /// 0 as no quality.
        /// </summary>
        public static int CartonQuality(int productId, ErpDatabaseContainer dbContext)
        {
            var bomComponent = dbContext.BomComponents.Where(x => x.IsDeleted == false && x.ProductId == productId)
                                                      .Include(x => x.Bom.BomDetail)
                                                      .FirstOrDefault();

            if (bomComponent != null)
            {
                return bomComponent.Bom.BomDetail.ProductionQualityId;
            }

            else
            {
                var productSheetDetail = dbContext.ProductSheetDetails.Where(x => x.IsDeleted == false && x.ProductId == productId)
                                                                      .FirstOrDefault();
                if (productSheetDetail != null)
                {
                    return productSheetDetail.QualityId;
                }
            }

            return 0;
        }
    }
}
