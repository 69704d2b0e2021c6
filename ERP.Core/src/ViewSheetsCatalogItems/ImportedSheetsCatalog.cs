/*
 * Holds one imported sheet-catalog row for binding: customer, quality, measure units, prices,
 * quantity, validity dates and sheet size, each raising change notification through the base view
 * model. Customer and quality can be set directly or through their text properties. The text
 * setters look the code up in the database of the currently selected connection and assign the
 * matching entity or null. Their getters show "code - name" once an entity is resolved and
 * otherwise echo the raw text. A row can also carry an error message whose presence is exposed as
 * a flag.
 */
using System;
using ERP.Core.ViewModels.Base;
using System.Linq;
using ERP.Database;
using ERP.Domain;

namespace ERP.Core.ViewSheetsCatalogItems
{
    public class ImportedSheetsCatalog : BaseViewModel
    {
        //Type
        private Customer _customer;
        private MeasureUnit _quantityMU;
        private MeasureUnit _invoiceMU;
        private Quality _quality;

        /// <summary>
        /// Raw customer text as last assigned; it is only shown while Customer is null, so
        /// unresolved input stays visible.
        /// </summary>
        private string _customerString;

        private string _qualityFullName;

        //Others
        private decimal _netPrice;
        private decimal _grossPrice;
        private decimal _discount;
        private decimal _quantity;
        private DateTime _effectiveDate;
        private DateTime _expirationDate;
        private string _description;
        private int? _sheetLength;
        private int? _sheetWidth;

        public Customer Customer
        {
            get { return _customer; }
            // CustomerString is also notified because its getter is derived from Customer.
            set
            {
                _customer = value;
                NotifyPropertyChanged(nameof(Customer));
                NotifyPropertyChanged(nameof(CustomerString));
            }
        }

        public MeasureUnit QuantityMU
        {
            get { return _quantityMU; }
            set
            {
                _quantityMU = value;
                NotifyPropertyChanged(nameof(QuantityMU));
            }
        }

        public MeasureUnit InvoiceMU
        {
            get { return _invoiceMU; }
            set
            {
                _invoiceMU = value;
                NotifyPropertyChanged(nameof(InvoiceMU));
            }
        }

        public Quality Quality
        {
            get { return _quality; }
            // QualityFullName is also notified because its getter is derived from Quality.
            set
            {
                _quality = value;
                NotifyPropertyChanged(nameof(Quality));
                NotifyPropertyChanged(nameof(QualityFullName));
            }
        }

        public string CustomerString
        {
            get
            {
                // With Customer Code "C01" and Name1 "Alpha" this returns "C01 - Alpha"; with no
                // customer it returns whatever text was last set.
                if (Customer != null)
                {
                    return Customer.Code + " - " + Customer.Name1;
                }
                else
                    return this._customerString;
            }
            // Each assignment opens its own database context and runs a query. The whole text is
            // compared with Code, so a value in the "code - name" display form matches only a
            // customer whose code is that full text.
            set
            {
                this._customerString = value;
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Deleted customers are skipped; if several share the code, the first one
                    // returned is taken with no explicit ordering.
                    var customer = dbContext.Customers.Where(x => !x.IsDeleted && x.Code == _customerString).FirstOrDefault();
                    if (customer != null)
                    {
                        Customer = customer;
                    }
                    else
                    {
                        // Clearing Customer makes the getter fall back to _customerString, so a
                        // code with no match is still displayed as typed.
                        Customer = null;
                    }
                }

                NotifyPropertyChanged(nameof(CustomerString));
            }
        }

        public string QualityFullName
        {
            get
            {
                if (Quality != null)
                {
                    return Quality.Code + " - " + Quality.Description;
                }
                else
                    return this._qualityFullName;
            }
            // Same lookup pattern as CustomerString, but against qualities, with a second lookup
            // through supplier links before giving up.
            set
            {
                this._qualityFullName = value;
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Only a non-deleted quality whose Code equals the whole text is accepted
                    // here.
                    var quality = dbContext.Qualities.Where(x => !x.IsDeleted && x.Code == _qualityFullName).FirstOrDefault();
                    if (quality != null)
                    {
                        Quality = quality;
                    }
                    else
                    {
                        // When no quality has this code directly, a non-deleted supplier link
                        // whose quality has that code is tried; the quality reached this way must
                        // not be deleted either.
                        quality = dbContext.QualitySuppliers.Where(x => !x.IsDeleted && !x.Quality.IsDeleted && x.Quality.Code == _qualityFullName).Select(x => x.Quality).FirstOrDefault();
                        if (quality != null)
                        {
                            Quality = quality;
                        }
                        else
                            Quality = null;
                    }
                }
                NotifyPropertyChanged(nameof(QualityFullName));
            }
        }

        public decimal NetPrice
        {
            get { return _netPrice; }
            set
            {
                _netPrice = value;
                NotifyPropertyChanged(nameof(NetPrice));
            }
        }

        public decimal GrossPrice
        {
            get { return _grossPrice; }
            set
            {
                _grossPrice = value;
                NotifyPropertyChanged(nameof(GrossPrice));
            }
        }

        public decimal Discount
        {
            get { return _discount; }
            set
            {
                _discount = value;
                NotifyPropertyChanged(nameof(Discount));
            }
        }

        public decimal Quantity
        {
            get { return _quantity; }
            set
            {
                _quantity = value;
                NotifyPropertyChanged(nameof(Quantity));
            }
        }

        public DateTime EffectiveDate
        {
            get { return _effectiveDate; }
            set
            {
                _effectiveDate = value;
                NotifyPropertyChanged(nameof(EffectiveDate));
            }
        }

        public DateTime ExpirationDate
        {
            get { return _expirationDate; }
            set
            {
                _expirationDate = value;
                NotifyPropertyChanged(nameof(ExpirationDate));
            }
        }

        public string Description
        {
            get { return _description; }
            set
            {
                _description = value;
                NotifyPropertyChanged(nameof(Description));
            }
        }

        /// <summary>
        /// Nullable, so a missing length stays distinct from zero; SheetWidth follows the same
        /// rule.
        /// </summary>
        public int? SheetLength
        {
            get { return _sheetLength; }
            set
            {
                _sheetLength = value;
                NotifyPropertyChanged(nameof(SheetLength));
            }
        }

        public int? SheetWidth
        {
            get { return _sheetWidth; }
            set
            {
                _sheetWidth = value;
                NotifyPropertyChanged(nameof(SheetWidth));
            }
        }

        //errori di aggiornamento
        public string ErrorMessage { get; set; }

        /// <summary>
        /// Null, empty or whitespace-only messages all count as no error, so "   " gives false.
        /// </summary>
        public bool HasErrorMessage { get => !string.IsNullOrWhiteSpace(ErrorMessage); }
        public ImportedSheetsCatalog() : base(true)
        {
        }
    }
}
