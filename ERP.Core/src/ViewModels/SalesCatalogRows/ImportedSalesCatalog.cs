/*
 * Holds one imported sales catalog line, turning the customer, product and currency texts read
 * from the import into database entities while keeping price and quantity as plain values. Each
 * text setter opens its own short-lived context on the selected connection string. It looks up a
 * matching non-deleted record and assigns it, or null when nothing matches. The string getters
 * show the resolved entity when there is one and otherwise return the raw text, so an unresolved
 * value stays visible as entered.
 */
using System;
using System.Linq;
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain.ComboBoxItems;
using static ERP.Domain.DatabaseContextManager;

namespace ERP.Core.ViewModels.SalesCatalogRows
{
    public class ImportedSalesCatalog : BaseViewModel
    {
        private Customer _customer;
        private Product _product;
        private string _customerString;
        private string _productString;
        private decimal _price;
        private decimal _quantity;
        private Currency _currency;
        private string _currencyString;

        public Customer Customer
        {
            get { return _customer; }
            set
            {
                _customer = value;
                NotifyPropertyChanged("Customer");
                // CustomerString is derived from Customer, so it is notified as well.
                NotifyPropertyChanged("CustomerString");
            }
        }

        public Product Product
        {
            get { return _product; }
            set
            {
                _product = value;
                NotifyPropertyChanged("Product");
                NotifyPropertyChanged("ProductString");
            }
        }

        public string CustomerString
        {
            get
            {
                // Resolved customers display as Code, a hyphen and Name1, but the setter matches
                // only the bare code, so this formatted text would find nothing if written back.
                if (Customer != null)
                    return Customer.Code + " - " + Customer.Name1;
                return _customerString;
            }
            set
            {
                _customerString = value;

                using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                {
                    // Exact code match among non-deleted customers; if several share a code, the
                    // first hit is taken.
                    var customerResult = dbContext.Customers.Where(x => !x.IsDeleted && x.Code == _customerString)
                        .FirstOrDefault();
                    if (customerResult != null)
                    {
                        Customer = customerResult;
                    }
                    else
                    {
                        Customer = null;
                    }
                }

                NotifyPropertyChanged("CustomerString");
            }
        }

        public string ProductString
        {
            get
            {
                if (Product != null)
                    return Product.Code + " - " + Product.Description1;
                return _productString;
            }
            set
            {
                _productString = value;

                using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                {
                    var productType = ProductGroupProductTypes.FinishedGood;

                    // Only finished goods qualify: the product code is tried first, and a customer
                    // reference is the fallback.
                    var productResult = dbContext.Products.Where(
                        x => !x.IsDeleted && x.ProductGroup.Material.ProductTypeId == productType &&
                             x.Code == _productString).FirstOrDefault();
                    if (productResult != null)
                    {
                        Product = productResult;
                    }
                    else
                    {
                        // Fallback: the product of the first non-deleted customer reference whose
                        // Reference equals the text.
                        productResult = dbContext.ProductCustomerReferences
                            .Where(x => !x.IsDeleted && x.Product.ProductGroup.Material.ProductTypeId == productType &&
                                        x.Reference == _productString)
                            .Select(x => x.Product).FirstOrDefault();

                        if (productResult != null)
                        {
                            Product = productResult;
                        }
                        else
                        {
                            Product = null;
                        }
                    }
                }

                NotifyPropertyChanged("ProductString");
            }
        }

        public decimal Price
        {
            get { return _price; }
            set
            {
                _price = value;
                NotifyPropertyChanged("Price");
            }
        }

        public decimal Quantity
        {
            get { return _quantity; }
            set
            {
                _quantity = value;
                NotifyPropertyChanged("Quantity");
            }
        }

        public Currency Currency
        {
            get { return _currency; }
            set
            {
                _currency = value;
                NotifyPropertyChanged("Currency");
                NotifyPropertyChanged("CurrencyString");
            }
        }

        public string CurrencyString
        {
            get
            {
                if (Currency != null)
                    return Currency.Code;
                return _currencyString;
            }
            set
            {
                // The text is trimmed before lookup, so surrounding spaces do not prevent a match;
                // null stays null.
                _currencyString = value?.Trim();

                if (String.IsNullOrWhiteSpace(_currencyString))
                {
                    // A blank or missing currency falls back to the default currency instead of
                    // null.
                    Currency = CurrencyModel.GetDefaultCurrency();
                }
                else
                {
                    using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                    {
                        // An unknown code leaves Currency null, and CurrencyString then returns
                        // the trimmed text.
                        Currency = dbContext.Currencies.Where(x => !x.IsDeleted && x.Code == _currencyString)
                            .FirstOrDefault();
                    }
                }

                NotifyPropertyChanged("CurrencyString");
            }
        }

        public ImportedSalesCatalog() : base(true)
        {
        }
    }
}
