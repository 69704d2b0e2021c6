using ERP.Core.Helpers;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components.Exporter;
using ERP.Domain.Components.Exporter.FormatExporter;
using ERP.Domain.Utilities;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// The corrugated sheet transfers of a production order row: the stock that other production
    /// order rows hold of sheets of the same size and quality as the row's product, which could be
    /// moved to it.
    /// </summary>
    public class CorrugatedSheetOrderTransfersViewModel : BaseViewModel
    {
        private readonly ErpDatabaseContainer _dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);

        public int ProductionOrderRowId { get; }

        public int ProductId { get; }

        public List<GetStockPerDepositResult> QueryResults { get; }

        public CorrugatedSheetOrderTransfersViewModel(int productionOrderRowId, int productId, bool shouldLoadResults)
        {
            ProductionOrderRowId = productionOrderRowId;
            ProductId = productId;

            if (shouldLoadResults)
            {
                QueryResults = GetQueryResults();
            }
        }

        public List<GetStockPerDepositResult> GetQueryResults()
        {
            var product = _dbContext.Products.First(x => x.Id == ProductId);
            int? qualityId = _dbContext.ProductSheetDetails.Where(x => x.IsDeleted == false && x.ProductId == ProductId).Select(x => (int?)x.QualityId).FirstOrDefault();
            if (product.Dimension1 == null || product.Dimension2 == null || qualityId == null)
            {
                return new List<GetStockPerDepositResult>();
            }

            int width = (int)product.Dimension1.Value;
            int length = (int)product.Dimension2.Value;
            var sheetProductIds = _dbContext.ProductSheetDetails
                                            .Where(x => x.IsDeleted == false && x.SheetWidth == width && x.SheetLength == length && x.QualityId == qualityId)
                                            .Select(x => x.ProductId).Distinct().ToList();

            return sheetProductIds.SelectMany(sheetProductId => _dbContext.GetStockPerDeposit(depotsId: null, productId: sheetProductId, yearMonth: null, depotsIds: null, productionOrderRowId: null, date: DateTime.Now, depositsId: null, depositsTypesIds: null, isFinishedBeforeShipping: false, isRawMaterial: false, onlyOngoingPurchases: false, filterOngoingSalesOrders: false, filterByManagesStock: false, depotsTypesIds: null).ToList())
                                  .Where(x => x.ProductionOrderRowId != null && x.ProductionOrderRowId != ProductionOrderRowId && x.Stock > 0)
                                  .ToList();
        }

        #region Transfer to this row

        private CorrugatedSheetTransferViewModel _viewModel;
        private List<CorrugatedSheetTransferViewModel> _productionOrderRows;
        private DelegateCommand _saveCommand;
        private DelegateCommand _exportCommand;

        /// <summary>The production order row the sheets go to, with its product's board.</summary>
        public CorrugatedSheetTransferViewModel ViewModel => _viewModel ??= new CorrugatedSheetTransferViewModel(ProductionOrderRowId, ProductId, 0);

        /// <summary>
        /// A certified product takes only sheets of its own certification; any sheet will do for a
        /// product without one.
        /// </summary>
        public bool IsCertificationIdMandatory => !ViewModel.Product.CertificationId.IsNullOrZero();

        /// <summary>The other production order rows holding such sheets, one per row and sheet, with their stock.</summary>
        public List<CorrugatedSheetTransferViewModel> ProductionOrderRows => _productionOrderRows ??= (QueryResults ?? new List<GetStockPerDepositResult>())
            .GroupBy(x => new { ProductionOrderRowId = x.ProductionOrderRowId.Value, x.ProductId })
            .Select(x => new CorrugatedSheetTransferViewModel(this, x.Key.ProductionOrderRowId, x.Key.ProductId, x.Sum(y => y.Stock)))
            .ToList();

        /// <summary>The rows a quantity was chosen from.</summary>
        public List<CorrugatedSheetTransferViewModel> SelectedProductionOrderRows => ProductionOrderRows.Where(x => x.SelectedQuantity > 0).ToList();

        /// <summary>What the chosen quantities add up to, on this row's sheet.</summary>
        public CorrugatedSheetTransferRecapViewModel Recap => new CorrugatedSheetTransferRecapViewModel
        {
            CorrugatedSheetTransferViewModels = SelectedProductionOrderRows,
            SheetWidth = ViewModel.Product.Dimension1 ?? 0,
            SheetLength = ViewModel.Product.Dimension2 ?? 0,
            QualityId = ViewModel.Quality?.Id ?? 0,
            CertificationId = ViewModel.Product.CertificationId
        };

        public DelegateCommand SaveCommand => _saveCommand ??= new DelegateCommand(param => Save(), param => CanSave());

        public DelegateCommand ExportCommand => _exportCommand ??= new DelegateCommand(param => Export(), param => ProductionOrderRows.Any());

        public bool CanSave()
        {
            return SelectedProductionOrderRows.Any() && !CorrugatedSheetHelpers.TransferTransactionTypeId.IsNullOrZero();
        }

        /// <summary>
        /// Saves one transfer document on the transfer deposit: for each chosen row, the quantity
        /// unloaded from it and loaded onto this one.
        /// </summary>
        public void Save()
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var productTransaction = new ProductTransaction
                {
                    TransactionTypeId = CorrugatedSheetHelpers.TransferTransactionTypeId,
                    MachineId = CorrugatedSheetHelpers.TransferMachineId,
                    DepositId = CorrugatedSheetHelpers.TransferDepositId,
                    DocumentDate = DateTime.Today,
                    StateId = DynaTransformationProductTransactionModel.EditingStateId
                };
                dbContext.ProductTransactions.Add(productTransaction);
                AddTransferRows(productTransaction, ProductionOrderRowId, SelectedProductionOrderRows.Select(x => (x.ProductionOrderRowId, x.ProductId, x.SelectedQuantity, x.ValuePerUnit)));
                new DynaTransformationProductTransactionModel(productTransaction).Save(dbContext);
            }
            Window?.Close();
        }

        /// <summary>
        /// Adds two rows per source to a transfer document: the sheets unloaded from the source
        /// production order row, then the same sheets loaded onto the target one at the source's
        /// value per unit.
        /// </summary>
        public static void AddTransferRows(ProductTransaction productTransaction, int targetProductionOrderRowId, IEnumerable<(int ProductionOrderRowId, int ProductId, decimal Quantity, decimal ValuePerUnit)> sources)
        {
            foreach (var source in sources)
            {
                foreach (var (productionOrderRowId, isModeLoad) in new[] { (source.ProductionOrderRowId, false), (targetProductionOrderRowId, true) })
                {
                    var productTransactionRow = new ProductTransactionRow { ProductTransaction = productTransaction, RowNumber = productTransaction.ProductTransactionRows.Count + 1 };
                    var productTransactionRowModel = new DynaTransformationProductTransactionRowModel(productTransactionRow);
                    productTransactionRowModel.IsModeLoad = isModeLoad;
                    productTransactionRowModel.ProductionOrderRowId = productionOrderRowId;
                    productTransactionRowModel.ProductId = source.ProductId;
                    productTransactionRowModel.AbsoluteMainQuantity = source.Quantity;
                    if (isModeLoad) productTransactionRowModel.ValuePerUnit = source.ValuePerUnit;
                    productTransaction.ProductTransactionRows.Add(productTransactionRow);
                }
            }
        }

        public void Export()
        {
            var exportViewModel = new CorrugatedSheetTransferExportViewModel(ProductionOrderRows.Select(x => new CorrugatedSheetTransferExportModel(x)));
            WindowsManager.OpenWindowDialog(new DynaExportWindow(exportViewModel), Window, "EXPORT EXCEL");
        }

        /// <summary>
        /// Queues the order sheets of the production order rows a transfer moved sheets from, as a
        /// transformation document queues its rows' production order rows: only while order sheets
        /// are enabled, and only for rows still open.
        /// </summary>
        public static void ManageOrderSheets(List<int> productionOrderRowIds, ErpDatabaseContainer dbContext)
        {
            if (!DRUtils.IsOrderSheetsEnabled)
            {
                return;
            }

            foreach (var productionOrderRowId in productionOrderRowIds.Distinct())
            {
                var isClosed = dbContext.ProductionOrderRows.Where(x => x.Id == productionOrderRowId).Select(x => x.IsClosed).FirstOrDefault();
                if (!isClosed)
                {
                    SyncDataLog.Write(dbContext, DrDataTransferClass.ProductionOrderRows, productionOrderRowId, null);
                }
            }
        }

        /// <summary>
        /// The labels of a saved transfer document, on the corrugated sheet transfer PDF template.
        /// </summary>
        public static async Task<List<string>> ExportTransactionTypeTemplate(DynaTransformationProductTransactionModel model)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var exporter = new PdfExporter<ProductTransaction> { DataSource = model };
                var pdfTemplateEntity = dbContext.PdfTemplates.FirstOrDefault(x => x.TypeIdComboBoxItem.Name == "CorrugatedSheetTransfer");

                return new List<string> { await Exporter.ExportTask(exporter, new PdfTemplateModel(pdfTemplateEntity), null, null, null, false, true) };
            }
        }

        /// <summary>
        /// Saves a new stock sheet of the product's size, quality, scores and certification, built
        /// as a quality change builds one (in the group its setting names), and returns its id; 0
        /// when that group is not found.
        /// </summary>
        public static int CreateNewStockProduct(int productId)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var product = dbContext.Products.First(x => x.Id == productId);
                var qualityId = CorrugatedSheetTransferViewModel.CartonQuality(productId, dbContext);
                var (newProduct, _) = ProductSheetDetailsHelper._quickBuildForQualityChange(dbContext, productId, 0, qualityId, (int)(product.Dimension1 ?? 0), (int)(product.Dimension2 ?? 0), null).GetAwaiter().GetResult();
                if (newProduct == null)
                {
                    return 0;
                }

                newProduct.Entity.CertificationId = product.CertificationId;
                newProduct.Save(dbContext);
                return newProduct.Entity.Id;
            }
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _dbContext.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
