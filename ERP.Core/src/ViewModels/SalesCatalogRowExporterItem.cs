/*
 * Holds the data for exporting sales catalog rows. The constructor of SalesCatalogRowExporterItem
 * takes a customer, a catalog row, its product, its lots and many already-resolved display
 * strings. Only IsSelected raises a change notification, so the other setters do not update
 * bindings. ProductQuality and SalesCatalogRowModel are computed on first read and cached, while
 * PriceDecimalsNumber is recomputed on every read. ExporterFileItem pairs a target file name and
 * path with a customer and the grouped row models to be written there.
 */
using System.Collections.Generic;
using System.Linq;
using ERP.Database.Views;
using ERP.Domain;
using ERP.Database;
using ERP.Core.ViewModels;
using ERP.Core.Models;
using System.Windows;
using System.Windows.Controls;
using System.Collections.ObjectModel;
using ERP.Domain.Components.Paginator;
using System.Linq.Expressions;
using System.Windows.Documents;

namespace ERP.Core.ViewModels
{
    public class SalesCatalogRowExporterItem : BaseViewItem
    {
        #region Local Members
        private bool _isSelected;
        /// <summary>
        /// Cache for ProductQuality; null means not yet loaded, so a product whose quality comes
        /// back null is queried again on each read.
        /// </summary>
        private Quality _productQuality;
        private SalesCatalogRowModel _salesCatalogRowModel;
        #endregion
        #region Constructors
        /// <summary>
        /// Stores every argument as given, with no checks; priceDecimalsNumber lands in
        /// ProductGroupPriceDecimalsNumber, while PriceDecimalsNumber is derived separately from
        /// the catalog row.
        /// </summary>
        public SalesCatalogRowExporterItem(
            Customer customer, 
            SalesCatalogRow salesCatalogRow,
            string cityName,
            string provinceCode,
            string paymentMethodDescription,
            string salesAgentCode,
            string salesAgentFullName,
            string salesAgent2FullName,
            string carriageTypeDescription,
            string transportTypeDescription,
            string deadLineDescription,
            string commercialFullName,
            string commercial2FullName,
            string commercial3FullName,
            Product product, 
            int priceDecimalsNumber,
            string mainMeasureUnitCode,
            string productCustomerReference,
            List<SalesCatalogRowLot> salesCatalogRowLots
            )
        {
            this.Product = product;
            this.Customer = customer;
            this.CityName = cityName;
            this.SalesCatalogRow = salesCatalogRow;
            this.ProvinceCode = provinceCode;
            this.PaymentMethodDescription = paymentMethodDescription;
            this.SalesAgentCode = salesAgentCode;
            this.SalesAgentFullName = salesAgentFullName;
            this.SalesAgent2FullName = salesAgent2FullName;
            this.CarriageTypeDescription = carriageTypeDescription;
            this.TransportTypeDescription = transportTypeDescription;
            this.DeadLineDescription = deadLineDescription;
            this.CommercialFullName = commercialFullName;
            this.Commercial2FullName = commercial2FullName;
            this.Commercial3FullName = commercial3FullName;
            this.MainMeasureUnitCode = mainMeasureUnitCode;
            this.ProductCustomerReference = productCustomerReference;
            this.ProductGroupPriceDecimalsNumber = priceDecimalsNumber;
            this.SalesCatalogRowLots = salesCatalogRowLots;
        }
        #endregion
        #region Properties
        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }
            set
            {
                _isSelected = value;
                // Raised after the field is set, even when the value did not change.
                NotifyPropertyChanged(nameof(IsSelected));
            }
        }
        public Product Product { get; set; }
        public Quality ProductQuality
        {
            get
            {
                if (_productQuality == null && Product != null)
                {
                    // Each load opens its own context on the currently selected connection string
                    // and disposes it once the quality has been read.
                    using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Re-reads the product by Id and projects only its Quality, so the value
                        // comes from the database and not from navigation data on the held
                        // Product.
                        _productQuality = context.Products.Where(x => x.Id == Product.Id).Select(x => x.Quality).FirstOrDefault();
                    }
                }
                return _productQuality;
            }
        }
        public Customer Customer { get; set; }
        public SalesCatalogRow SalesCatalogRow { get; set; }
        public SalesCatalogRowModel SalesCatalogRowModel
        {
            get
            {
                // The model is built once; replacing SalesCatalogRow afterwards leaves the cached
                // model wrapping the earlier row.
                if (SalesCatalogRow != null && _salesCatalogRowModel == null)
                {
                    _salesCatalogRowModel = new SalesCatalogRowModel(SalesCatalogRow);
                }
                return _salesCatalogRowModel;
            }
        }
        public string CityName { get; set; }
        public string ProvinceCode { get; set; }
        public string PaymentMethodDescription { get; set; }
        public string DeadLineDescription { get; set; }
        public string SalesAgentCode { get; set; }
        public string SalesAgentFullName { get; set; }
        public string SalesAgent2FullName { get; set; }
        public string CarriageTypeDescription { get; set; }
        public string TransportTypeDescription { get; set; }
        public string CommercialFullName { get; set; }
        public string Commercial2FullName { get; set; }
        public string Commercial3FullName { get; set; }
        public string MainMeasureUnitCode { get; set; }
        public string ProductCustomerReference { get; set; }
        public int ProductGroupPriceDecimalsNumber { get; set; }
        public int PriceDecimalsNumber
        {
            get
            {
                // Not cached: each read calls GetCurrencyDecimals with the row's currency and
                // product ids, and SalesCatalogRow must be non-null or the read throws a
                // NullReferenceException.
                return ERP.Core.Models.CurrencyModel.GetCurrencyDecimals(SalesCatalogRow.CurrencyId, SalesCatalogRow.ProductId);
            }
        }
        public List<SalesCatalogRowLot> SalesCatalogRowLots { get; set; }
        public int IntegerProductCode
        {
            get 
            {
                if (Product != null)
                {
                    int integerProductCode = 0;
                    // TryParse leaves 0 when Code is null, non-numeric or out of int range:
                    // "00125" gives 125, while "A12" gives 0, the same as having no product.
                    int.TryParse(Product.Code, out integerProductCode);
                    return integerProductCode;
                }
                return 0;
            }
        }

        #endregion
    }
    /// <summary>
    /// Describes one output file for a customer: its name and path plus the grouped catalog rows to
    /// put in it.
    /// </summary>
    public class ExporterFileItem : BaseViewItem
    {
        #region Constructors
        public ExporterFileItem(
           string customerName1,
           string fileName,
           string filePath,
           int customerId,
           ObservableCollection<GroupedSalesCatalogRowModel> items)
        {
            this.CustomerName1 = customerName1;
            this.FileName = fileName;
            this.FilePath = filePath;
            this.CustomerId = customerId;
            // Keeps the caller's collection instance, so additions or removals made by either side
            // are seen by both.
            this.Items = items;
        }
        #endregion
        #region Properties
        public string FilePath { get; set; }
        public string FileName { get; set; }
        public string CustomerName1 { get; set; }
        public int CustomerId { get; set; }
        public ObservableCollection<GroupedSalesCatalogRowModel> Items { get; set; }
        #endregion
    }
}
