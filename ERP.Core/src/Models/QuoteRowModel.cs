/*
 * Wraps one quote row entity and exposes read-only figures for display and pricing, most of which
 * open their own short-lived database context on each access and are not cached. The exceptions
 * are the metadata table, the BOM model and the multi-BOM component list, which are cached in
 * fields after the first successful load. Several getters read navigation properties on Entity
 * directly (Quote, its PaymentMethod, Charges, Product, Destination), so those must be loaded on
 * the entity before the getters are used. Static helpers decide whether quote rows may become an
 * order and then build that order. They create the production order rows, sales order rows,
 * deliveries and copied charges, which the caller then saves. Other static helpers expand quote
 * rows with rows for linked productions, and instance overrides supply loading, saving, deleting,
 * inherited notes and validation.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using System.Threading.Tasks;
using ERP.Core.Components;
using ERP.Core.ViewModels.DynaEstimates.Costs.Base;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.ComboBoxItems;
using ERP.Domain.Components;
using static ERP.Domain.DatabaseContextManager;
using ERP.Domain.Utilities.MathExtensions;

namespace ERP.Core.Models
{
  /// <summary>
  /// The wrapped row is reached through Entity, and the generic base supplies the Table, Save,
  /// Delete, GetEntity and Validate contract that this class overrides.
  /// </summary>
  public class QuoteRowModel : BaseModel<QuoteRow, IGenericTable<ITableField>>
  {
    /// <summary>
    /// Filled on the first read of Table and kept for the life of this instance.
    /// </summary>
    private IGenericTable<ITableField> _table;
    /// <summary>
    /// Holds the last value computed by Amount; it is written on every Amount read and never read
    /// back inside this class.
    /// </summary>
    private decimal _amount;
    /// <summary>
    /// Written only by the AmountWithVAT setter; the getter recomputes the value instead of
    /// returning this field.
    /// </summary>
    private decimal _amountWithVAT;
    /// <summary>
    /// Stays null while no BOM exists for the product, so BomModel queries again on every read
    /// until one is found.
    /// </summary>
    private BomModel _bomModel;
    /// <summary>
    /// Null means not yet built; once built, even an empty list is kept and returned on later
    /// reads.
    /// </summary>
    private List<BomModel> _multiBomComponentBomModels;

    public override IGenericTable<ITableField> Table
    {
      get
      {
        // The metadata row is loaded once per instance; later reads return the cached object
        // without touching the database.
        if (_table == null)
        {
          using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
          {
            dbContext.Configuration.LazyLoadingEnabled = false;
            // First throws when no table row has the entity name "QuoteRow". Lazy loading is
            // switched off, so the returned object carries no live link to the disposed context.
            _table = dbContext.Tables.Where(x => x.EntityName == "QuoteRow").First();
          }
        }
        return _table;
      }
    }

    /// <summary>
    /// Maps the closing code stored in the application setting to the Id of a non-deleted closing
    /// code. Returns null when the setting is empty or no matching code exists, and runs a fresh
    /// query on every read.
    /// </summary>
    public static int? NewOrderPositiveClosingCodeId
    {
      get
      {
        var code = AppSettings.GetValue("Quotes.NewOrderPositiveClosingCode");
        if (!string.IsNullOrEmpty(code))
        {
          using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
          {
            var closingCode = dbContext.ClosingCodes.Where(x => x.Code == code && x.IsDeleted == false).FirstOrDefault();
            if (closingCode != null)
            {
              return closingCode.Id;
            }
          }
        }

        return null;
      }
    }

    /// <summary>
    /// Same lookup as the positive closing code, driven by a different setting key.
    /// </summary>
    public static int? NewOrderNeutralClosingCodeId
    {
      get
      {
        var code = AppSettings.GetValue("Quotes.NewOrderNeutralClosingCode");
        if (!string.IsNullOrEmpty(code))
        {
          using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
          {
            var closingCode = dbContext.ClosingCodes.Where(x => x.Code == code && x.IsDeleted == false).FirstOrDefault();
            if (closingCode != null)
            {
              return closingCode.Id;
            }
          }
        }

        return null;
      }
    }

    /// <summary>
    /// Same lookup as the other closing code properties; the setting value is compared with the
    /// closing code's Code column.
    /// </summary>
    public static int? ExpiredNegativeClosingCodeId
    {
      get
      {
        var code = AppSettings.GetValue("Quotes.ExpiredNegativeClosingCodeId");
        if (!string.IsNullOrEmpty(code))
        {
          using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
          {
            var closingCode = dbContext.ClosingCodes.Where(x => x.Code == code && x.IsDeleted == false).FirstOrDefault();
            if (closingCode != null)
            {
              return closingCode.Id;
            }
          }
        }

        return null;
      }
    }

    /// <summary>
    /// Builds a new TableModel on each read; the as-cast passes null when the cached table object
    /// is not of type Table.
    /// </summary>
    public TableModel TableModel
    {
      get { return new TableModel(this.Table as Table); }
    }

    /// <summary>
    /// Queried anew on every read, untracked and with its group and customer references. Every
    /// product-based string property below therefore costs one query per access, and the result is
    /// null when ProductId matches no product.
    /// </summary>
    public Product Product
    {
      get
      {
        using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
        {
          return dbContext.Products.Include("ProductGroup").Include("ProductCustomerReferences").Where(x => x.Id == this.Entity.ProductId).AsNoTracking().FirstOrDefault();
        }
      }
    }

    /// <summary>
    /// Returns 0 when the product has no multi-BOM, because FirstOrDefault on an int projection
    /// yields the default value.
    /// </summary>
    public int MultiBomId
    {
      get
      {
        using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
        {
          return dbContext.MultiBoms.Where(x => x.ProductId == this.Entity.ProductId).AsNoTracking().Select(x => x.Id).FirstOrDefault();
        }
      }
    }

    /// <summary>
    /// Prefers the production quality of the linked estimate, loaded with its flute definition.
    /// Otherwise, and also when the estimate has no production quality, it falls back to the
    /// request quality of the product's BOM detail, which needs BomModel to be non-null.
    /// </summary>
    public Quality ParsedQuality
    {
      get
      {
        if (!this.Entity.EstimateId.IsNullOrZero())
        {
          using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
          {
            // First throws when EstimateId points to a missing estimate.
            var estimate = dbContext.Estimates.Include(nameof(Estimate.ProductionQuality)).Where(x => x.Id == this.Entity.EstimateId).First();
            if (!estimate.ProductionQualityId.IsNullOrZero())
            {
              return dbContext.Qualities.Include(nameof(Quality.FluteDefinition)).Where(x => x.Id == estimate.ProductionQualityId.Value).First();
            }
          }
        }
        return this.BomModel.BomDetail.RequestQuality; 
      }
    }

    /// <summary>
    /// Loaded untracked with its customer on every read, so changes made to the returned object are
    /// not saved through this model.
    /// </summary>
    public Quote Quote
    {
      get
      {
        if ((!(this.Entity.QuoteId).IsNullOrZero()))
        {
          using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
          {
            return dbContext.Quotes.Include("Customer").Where(x => x.Id == this.Entity.QuoteId).AsNoTracking().FirstOrDefault();
          }
        }
        else
        {
          return null;
        }
      }
    }

    /// <summary>
    /// Each read issues the Quote query again and wraps the result in a new model.
    /// </summary>
    public QuoteModel QuoteModel
    {
      get
      {
        if ((!(this.Entity.QuoteId).IsNullOrZero()))
        {
          return new QuoteModel(this.Quote);
        }
        else
        {
          return null;
        }
      }
    }

    /// <summary>
    /// Reads the already loaded Charges navigation, so it does not query on its own; deleted
    /// charges are dropped before each one is wrapped.
    /// </summary>
    public List<ChargeModel> ChargeModels
    {
      get
      {
        return this.Entity.Charges.Where(x => x.IsDeleted ==  false).ToList().Select(x => new ChargeModel(x)).ToList();
      }
    }

    /// <summary>
    /// Returns null when ClosingCodeId is null or matches no row.
    /// </summary>
    public ClosingCode ClosingCode
    {
      get
      {
        using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
        {
          return dbContext.ClosingCodes.Where(x => x.Id == this.Entity.ClosingCodeId).AsNoTracking().FirstOrDefault();
        }
      }
    }

    /// <summary>
    /// Lists the price in effect today plus all later prices, oldest first, one line each. With
    /// prices dated 40 and 10 days ago and one 30 days ahead, the first query picks the one 10 days
    /// ago and the second returns that one and the future one, so two lines result.
    /// </summary>
    public string ConaiCodificationPrices
    {
      get
      {
        var conaiCodificationPricesString = string.Empty;

        // Reads the Product navigation on the entity, so it must be loaded; the result is empty
        // when the product has no Conai id.
        if (!this.Entity.Product.ConaiId.IsNullOrZero())
        {
          using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
          {
            // Descending date order combined with the date filter picks the latest price dated
            // today or earlier, comparing date parts only.
            ConaiCodificationPrice firstConaiCodificationPrice = dbContext.ConaiCodifications.Include(x => x.ConaiCodificationPrices).Where(x => x.Id == this.Entity.Product.ConaiId && x.IsDeleted == false).FirstOrDefault().ConaiCodificationPrices
              .OrderByDescending(x => x.Date).Where(x => x.Date.Date <= DateTime.Today.Date).FirstOrDefault();

            List<ConaiCodificationPrice> conaiCodificationPrices = new List<ConaiCodificationPrice>();
            // When every price lies in the future, nothing qualifies as current and the result
            // stays empty.
            if (firstConaiCodificationPrice != null)
            {
              // Reloads the codification and keeps prices from the current one's date onward,
              // ascending, so future price changes are listed after the current price.
              conaiCodificationPrices.AddRange(dbContext.ConaiCodifications.Include(x => x.ConaiCodificationPrices).Where(x => x.Id == this.Entity.Product.ConaiId && x.IsDeleted == false).FirstOrDefault().ConaiCodificationPrices
              .OrderBy(x => x.Date).Where(x => x.Date.Date >= firstConaiCodificationPrice.Date.Date).ToList());

              if (conaiCodificationPrices.Any())
              {
                foreach (var conaiCodificationPrice in conaiCodificationPrices)
                {
                  // The format comes from a resource key and receives the price with two decimals
                  // and the date as dd/MM/yyyy. Each entry ends with a newline, so the string ends
                  // with one too.
                  conaiCodificationPricesString = conaiCodificationPricesString + string.Format(App.Resources.GetByKey("Entities.SalesOrderRows.ConaiCodificationPriceStrings.Label"), conaiCodificationPrice.Price.ToString("0.00"), conaiCodificationPrice.Date.ToString("dd/MM/yyyy")) + "\n";
                }
              }
            }
          }
        }

        return conaiCodificationPricesString;
      }
    }

    /// <summary>
    /// Joins the quote number, quote date, quantity and price with " - ". Without a quote only
    /// quantity and price are used, and the Quote getter runs up to four queries here.
    /// </summary>
    public string FullName
    {
      get 
      {
        string[] components;
        if (this.Quote != null)
        {
          // The quantity uses N0 and the price N2 in the current culture. For example, quantity
          // 1500 and price 0.5 give "1,500" and "0.50" under an English culture.
          components = new[] { this.Quote.DocumentNumber?.Trim(), this.Quote.Date.ToShortDateString()?.Trim(), this.Entity.Quantity.ToString("N0")?.Trim(), this.Entity.Price.ToString("N2")?.Trim() };
        }
        else
        {
          components = new[] { this.Entity.Quantity.ToString("N0")?.Trim(), this.Entity.Price.ToString("N2")?.Trim() };
        }

        // Null and empty parts are dropped, so a quote with an empty document number does not
        // leave a doubled separator.
        return string.Join(" - ", components.Where(component => component != null && component != ""));
      }
    }

    /// <summary>
    /// Picks the first non-deleted customer reference of the product whose customer matches the
    /// quote's customer. It returns empty when the product has no reference for that customer or no
    /// product is set.
    /// </summary>
    public string CustomerReference
    {
      get
      {
        if (!this.Entity.ProductId.IsNullOrZero())
        {
          // When the quote cannot be loaded, Quote?.CustomerId is null, so only references whose
          // CustomerId is null can match.
          var item = this.Product.ProductCustomerReferences
            .Where(x => (x.CustomerId == this.Quote?.CustomerId) && x.IsDeleted == false)
            .FirstOrDefault();
          if (item == null)
          {
            return string.Empty;
          }
          else
          {
            return item.Reference;
          }
          
        }
        else
        {
          return string.Empty;
        }
      }
    }

    /// <summary>
    /// Both this getter and DocumentDate call the Quote getter, so each read costs a query, and
    /// they assume the quote exists whenever QuoteId is set.
    /// </summary>
    public string DocumentNumber
    {
      get
      {
        if (!this.Entity.QuoteId.IsNullOrZero())
        {
          return Quote.DocumentNumber;
        }
        else
        {
          return string.Empty;
        }
      }
    }

    public DateTime? DocumentDate
    {
      get
      {
        if (!this.Entity.QuoteId.IsNullOrZero())
        {
          return Quote.Date;
        }
        else
        {
          return null;
        }
      }
    }

    /// <summary>
    /// Evaluates the Quote getter twice, so two queries run; it returns null rather than an empty
    /// string when there is no quote or customer.
    /// </summary>
    public string CustomerFullName
    {
      get 
      {
        if (!this.Entity.QuoteId.IsNullOrZero() && this.Quote.Customer != null)
        {
          return this.Quote.Customer.Name1;
        }

        return null;
      }
    }

    /// <summary>
    /// ProductCode and the three description properties each run the Product query separately, so
    /// showing all four costs four queries.
    /// </summary>
    public string ProductCode
    {
      get
      {
        if (!this.Entity.ProductId.IsNullOrZero())
        {
          return this.Product.Code;
        }
        else
        {
          return string.Empty;
        }
      }
    }

    public string ProductDescription1
    {
      get
      {
        if (!this.Entity.ProductId.IsNullOrZero())
        {
          return this.Product.Description1;
        }
        else
        {
          return string.Empty;
        }
      }
    }

    public string ProductDescription2
    {
      get
      {
        if (!this.Entity.ProductId.IsNullOrZero())
        {
          return this.Product.Description2;
        }
        else
        {
          return string.Empty;
        }
      }
    }

    public string ProductDescription3
    {
      get
      {
        if (!this.Entity.ProductId.IsNullOrZero())
        {
          return this.Product.Description3;
        }
        else
        {
          return string.Empty;
        }
      }
    }

    /// <summary>
    /// The group is part of the Product include, so the null check covers products without a group.
    /// </summary>
    public string ProductGroupDescription
    {
      get
      {
        if (!this.Entity.ProductId.IsNullOrZero() && this.Product.ProductGroup != null)
        {
          return this.Product.ProductGroup.Description;
        }
        else
        {
          return string.Empty;
        }
      }
    }

    /// <summary>
    /// Empty only when both row discounts are exactly zero; otherwise both are shown, such as
    /// "10.00% + 0.00%".
    /// </summary>
    public string DiscountString
    {
      get
      {
        if (this.Entity.Discount1 == 0.00M && this.Entity.Discount2 == 0.00M)
        {
          return string.Empty;
        }

        return String.Format("{0:N2}% + {1:N2}%", this.Entity.Discount1, this.Entity.Discount2);
      }
    }

    /// <summary>
    /// When the setting equals 1000 the unit price is shown per thousand pieces. A price of
    /// 0.012345 becomes 12.345, and any other setting value keeps the price as it is, rounded to
    /// four decimals.
    /// </summary>
    public decimal FormattedValuePerUnit
    {
      get
      {
        int priceManagement = AppSettings.GetValue<int>("ManufacturingInformations.PriceManagement");
        if (priceManagement == 1000)
        {
          return Math.Round(this.Entity.Price * 1000, 4);
        }
        else
        {
          return Math.Round(this.Entity.Price , 4);
        }
      }
    }

    public decimal ValuePerUnit
    {
      get
      {
        return this.Entity.Price;
      }
    }    

    /// <summary>
    /// Applies every discount as a cascade: the price discount per unit, then the two row
    /// discounts, then the two quote discounts, then the two payment method discounts, each taken
    /// from the running total. Reads Entity.Quote and Entity.Quote.PaymentMethod, so both must be
    /// loaded.
    /// </summary>
    public decimal Amount
    {
      get
      {
        // For example, price 2.00, price discount 0.20 and quantity 100 give a base of 180.0000.
        var baseAmount = Math.Round((this.Entity.Price - this.Entity.PriceDiscount) * this.Entity.Quantity, 4);
        var amountWithRowDiscounts = baseAmount;
        // Discounts compound rather than add. 10% then 5% on 180 give 162 and then 153.9, a total
        // cut of 14.5% instead of 15%.
        if (this.Entity.Discount1 != 0.00M)
        {
          amountWithRowDiscounts = baseAmount - (baseAmount / 100 * this.Entity.Discount1);
        }
        if (this.Entity.Discount2 != 0.00M)
        {
          amountWithRowDiscounts = amountWithRowDiscounts - (amountWithRowDiscounts / 100 * this.Entity.Discount2);
        }

        var amountWithQuoteDiscounts = amountWithRowDiscounts;
        // Quote-level discounts continue from the row-discounted value, not from the base amount.
        if (this.Entity.Quote.Discount1 != 0.00M)
        {
          amountWithQuoteDiscounts = amountWithRowDiscounts - (amountWithRowDiscounts / 100 * this.Entity.Quote.Discount1);
        }
        if (this.Entity.Quote.Discount2 != 0.00M)
        {
          amountWithQuoteDiscounts = amountWithQuoteDiscounts - (amountWithQuoteDiscounts / 100 * this.Entity.Quote.Discount2);
        }

        // Continuing the example, a payment method discount of 2% turns 153.9 into 150.822.
        if (this.Entity.Quote.PaymentMethod.Discount1 != 0.00M)
        {
          amountWithQuoteDiscounts = amountWithQuoteDiscounts - (amountWithQuoteDiscounts / 100 * this.Entity.Quote.PaymentMethod.Discount1);
        }

        if (this.Entity.Quote.PaymentMethod.Discount2 != 0.00M)
        {
          amountWithQuoteDiscounts = amountWithQuoteDiscounts - (amountWithQuoteDiscounts / 100 * this.Entity.Quote.PaymentMethod.Discount2);
        }

        // Only the final value is rounded to two places, so 150.822 becomes 150.82; the steps in
        // between keep full decimal precision.
        amountWithQuoteDiscounts = Math.Round(amountWithQuoteDiscounts, 2);
        
        this._amount = amountWithQuoteDiscounts;
        return this._amount;
      }      
    }

    /// <summary>
    /// Takes the VAT rate from the loaded quote when present, otherwise from the quote found by
    /// QuoteId. A zero or missing rate gives 0. The result is not rounded, so 150.82 at 22% gives
    /// 33.1804.
    /// </summary>
    public decimal VATAmount
    {
      get
      {
        using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
        {
          decimal vatPercentage = 0.00M;
          if (this.Entity.Quote != null)
          {
            vatPercentage = dbContext.Vats.Where(x => x.Id == this.Entity.Quote.VatId).Select(x => x.Percentage).FirstOrDefault();
          }
          else
          {
            // FirstOrDefault yields 0 when the quote or its VAT cannot be found, which the zero
            // check below turns into a zero VAT amount.
            vatPercentage = dbContext.Quotes.Where(x => x.Id == this.Entity.QuoteId).Select(x => x.Vat.Percentage).FirstOrDefault();
          }

          if (!vatPercentage.IsNullOrZero())
          {
            // Recomputes Amount, which in turn needs the quote and payment method navigations
            // loaded on the entity.
            return this.Amount * (vatPercentage / 100);
          }

          return 0.00M;
        }
      }
    }

    /// <summary>
    /// Each read recomputes both parts, so a VAT query runs every time; the setter stores the value
    /// without changing what the getter returns.
    /// </summary>
    public decimal AmountWithVAT
    {
      get
      {
        return this.Amount + this.VATAmount;
      }

      set
      {
        this._amountWithVAT = value;
      }
    }

    public decimal Quantity
    {
      get { return this.Entity.Quantity; }      
    }

    /// <summary>
    /// Takes the conai weight from the detail of the product's first non-deleted BOM and divides it
    /// by 1000, so 450 becomes 0.45. It returns null without a product or BOM detail.
    /// </summary>
    public decimal? ConaiWeight
    {
      get
      {
        if (!this.Entity.ProductId.IsNullOrZero())
        {
          using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
          {
            var bom = dbContext.Boms.Include("BomDetail").Where(x => x.ProductId == this.Entity.ProductId && x.IsDeleted == false).FirstOrDefault();
            if (bom.BomDetail != null)
            {
              return bom.BomDetail.ConaiWeight / 1000;
            }
          }
        }

        return null;
      } 
    }

    /// <summary>
    /// Reads only loaded navigations through the estimate and its BOM, so no query runs here; any
    /// missing link gives null.
    /// </summary>
    public decimal? M2Unit
    {
      get
      {
        if (this.Entity.Estimate != null && this.Entity.Estimate.Bom != null && this.Entity.Estimate.Bom.BomDetail != null)
        {
          return this.Entity.Estimate.Bom.BomDetail.M2Unit;
        }
        else
        {
          return null;
        }
      }
    }

    /// <summary>
    /// Totals the quantities of the non-deleted sales order rows created from this quote row;
    /// DefaultIfEmpty makes the total 0 instead of failing when there are none.
    /// </summary>
    public decimal? QuantityQuote
    {
      get
      {
        using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
        {
          var sum = dbContext.SalesOrderRows.Where(x => x.QuoteRowId == this.Entity.Id && x.IsDeleted == false).Select(x => x.Quantity).DefaultIfEmpty(0.00M).Sum();
          return sum;
        }
      }      
    }

    /// <summary>
    /// Looks up the first non-deleted BOM of the product and builds its model with the default
    /// includes inside a short-lived context. Only a found BOM is cached, so a product with no BOM
    /// is queried on every read.
    /// </summary>
    public BomModel BomModel
    {
      get
      {
        using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
        {
          if (this._bomModel == null)
          {
            var bomId = dbContext.Boms.Include("BomDetail.RequestQuality").Include("BomDetail.BomStatus").Include("BomDetail.RequestQuality.FluteDefinition").Include("BomDetail.FefcoBox").Where(x => x.ProductId == this.Entity.ProductId && x.IsDeleted == false).Select(x => x.Id).FirstOrDefault();
            // An id of 0 means no BOM matched, and the model stays null.
            if (bomId != 0)
            {
              this._bomModel = new BomModel(bomId, dbContext, BomModel.DefaultIncludes);
            }
          }

          return this._bomModel;
        }
      }
    }

    /// <summary>
    /// Builds one BomModel for each non-deleted component of the multi-BOM that belongs to the
    /// product of this row's BOM. Without a BOM or multi-BOM the cached list stays empty.
    /// </summary>
    public List<BomModel> MultiBomComponentBomModels
    {
      get
      {
        if (this._multiBomComponentBomModels == null)
        {
          this._multiBomComponentBomModels = new List<BomModel>();
          if (this.BomModel != null)
          {
            using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
            {
              // Reads BomModel again, which reuses the cached BOM model once it has been set.
              var multiBom = dbContext.MultiBoms.Include(nameof(MultiBom.MultiBomComponents)).Where(x => x.ProductId == this.BomModel.Entity.ProductId && x.IsDeleted == false).FirstOrDefault();
              if (multiBom != null)
              {
                foreach (var multiBomComponent in multiBom.MultiBomComponents.Where(x => x.IsDeleted == false))
                {
                  this._multiBomComponentBomModels.Add(new BomModel(multiBomComponent.BomId, dbContext, BomModel.DefaultIncludes));
                }
              }
            }
          }
        }

        return this._multiBomComponentBomModels;
      }
    }

    /// <summary>
    /// Sums the prices of the non-deleted estimate details whose cost code is one of the four
    /// listed material codes. It returns 0 when the estimate has none of them and null when the row
    /// has no estimate.
    /// </summary>
    public decimal? EstimateMaterialCost
    {
      get 
      {
        if (!this.Entity.EstimateId.IsNullOrZero())
        {
          using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
          {
            var estimate = dbContext.Estimates.Include("EstimateDetails.EstimateStructureDetail.Cost").Where(x => x.Id == this.Entity.EstimateId).FirstOrDefault();
            // The codes are compared as enum names with Cost.Code, so renaming an enum member
            // changes which details match.
            var materials = new List<string>() { CostsEnum.CARTA.ToString(), CostsEnum.CRT.ToString(), CostsEnum.CRTINO.ToString(), CostsEnum.AGGCARTA.ToString() };
            var estimateMaterialCost = estimate.EstimateDetails.Where(x => x.IsDeleted == false && x.EstimateStructureDetail.Cost != null && materials.Contains(x.EstimateStructureDetail.Cost.Code)).Select(x => x.Price).DefaultIfEmpty(0.00M).Sum();

            return estimateMaterialCost;
          }
        }
        else
        {
          return null;
        }
      }
    }

    /// <summary>
    /// Returns the price of the first non-deleted detail with the single listed code, or null when
    /// the estimate has no such detail.
    /// </summary>
    public decimal? EstimatePaperCost
    {
      get
      {
        if (!this.Entity.EstimateId.IsNullOrZero())
        {
          using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
          {
            var estimate = dbContext.Estimates.Include("EstimateDetails.EstimateStructureDetail.Cost").Where(x => x.Id == this.Entity.EstimateId).FirstOrDefault();
            var paper = estimate.EstimateDetails.Where(x => x.IsDeleted == false && x.EstimateStructureDetail.Cost != null && x.EstimateStructureDetail.Cost.Code == CostsEnum.CARTA.ToString()).FirstOrDefault();
            if (paper != null)
            {
              return paper.Price;
            }

            return null;
          }
        }
        else
        {
          return null;
        }
      }
    }

    /// <summary>
    /// Same lookup as EstimatePaperCost but for the other listed code.
    /// </summary>
    public decimal? EstimateOtherPaperCost
    {
      get
      {
        if (!this.Entity.EstimateId.IsNullOrZero())
        {
          using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
          {
            var estimate = dbContext.Estimates.Include("EstimateDetails.EstimateStructureDetail.Cost").Where(x => x.Id == this.Entity.EstimateId).FirstOrDefault();
            var paper = estimate.EstimateDetails.Where(x => x.IsDeleted == false && x.EstimateStructureDetail.Cost != null && x.EstimateStructureDetail.Cost.Code == CostsEnum.AGGCARTA.ToString()).FirstOrDefault();
            if (paper != null)
            {
              return paper.Price;
            }

            return null;
          }
        }
        else
        {
          return null;
        }
      }
    }

    /// <summary>
    /// Same pattern as EstimateMaterialCost, summing the details with the two listed amortization
    /// codes.
    /// </summary>
    public decimal? EstimateAmortizationCost
    {
      get
      {
        if (!this.Entity.EstimateId.IsNullOrZero())
        {
          using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
          {
            var estimate = dbContext.Estimates.Include("EstimateDetails.EstimateStructureDetail.Cost").Where(x => x.Id == this.Entity.EstimateId).FirstOrDefault();
            var amortization = new List<string>() { CostsEnum.AMMPROD.ToString(), CostsEnum.AMMAVV.ToString() };
            var estimateAmortizationCost = estimate.EstimateDetails.Where(x => x.IsDeleted == false && x.EstimateStructureDetail.Cost != null && amortization.Contains(x.EstimateStructureDetail.Cost.Code)).Select(x => x.Price).DefaultIfEmpty(0.00M).Sum();

            return estimateAmortizationCost;
          }
        }
        else
        {
          return null;
        }
      }
    }

    /// <summary>
    /// Sums the details with the two listed fixed-cost codes; 0 when none match, null without an
    /// estimate.
    /// </summary>
    public decimal? EstimateFixCost
    {
      get
      {
        if (!this.Entity.EstimateId.IsNullOrZero())
        {
          using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
          {
            var estimate = dbContext.Estimates.Include("EstimateDetails.EstimateStructureDetail.Cost").Where(x => x.Id == this.Entity.EstimateId).FirstOrDefault();
            var fix = new List<string>() { CostsEnum.FIXAVV.ToString(), CostsEnum.FIXPROD.ToString() };
            var estimateFixCost = estimate.EstimateDetails.Where(x => x.IsDeleted == false && x.EstimateStructureDetail.Cost != null && fix.Contains(x.EstimateStructureDetail.Cost.Code)).Select(x => x.Price).DefaultIfEmpty(0.00M).Sum();

            return estimateFixCost;
          }
        }
        else
        {
          return null;
        }
      }
    }

    /// <summary>
    /// Sums the details with the two listed variable-cost codes; 0 when none match, null without an
    /// estimate.
    /// </summary>
    public decimal? EstimateVariableCost
    {
      get
      {
        if (!this.Entity.EstimateId.IsNullOrZero())
        {
          using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
          {
            var estimate = dbContext.Estimates.Include("EstimateDetails.EstimateStructureDetail.Cost").Where(x => x.Id == this.Entity.EstimateId).FirstOrDefault();
            var variable = new List<string>() { CostsEnum.VARAVV.ToString(), CostsEnum.VARPROD.ToString() };
            var estimateVariableCost = estimate.EstimateDetails.Where(x => x.IsDeleted == false && x.EstimateStructureDetail.Cost != null && variable.Contains(x.EstimateStructureDetail.Cost.Code)).Select(x => x.Price).DefaultIfEmpty(0.00M).Sum();

            return estimateVariableCost;
          }
        }
        else
        {
          return null;
        }
      }
    }

    /// <summary>
    /// Gives the price in a second currency. The rule depends on whether the quote's currency is
    /// the default and on the customized-code checks, and every path that matches no rule returns
    /// 0.
    /// </summary>
    public decimal? AlternativePrice
    {
      get
      {
        using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
        {
          var quote = dbContext.Quotes.Include(x => x.Currency).Where(x => x.Id == this.Entity.QuoteId).FirstOrDefault();
          // The quote is loaded with its currency, and a missing quote makes this line throw.
          if (!quote.Currency.IsDefault)
          {
            if (!this.Entity.EstimateId.IsNullOrZero())
            {
              // A non-zero alternative price stored on the estimate wins over any conversion.
              var alternativePrice = dbContext.Estimates.Where(x => x.Id == this.Entity.EstimateId).Select(x => x.AlternativePricePerUnit).FirstOrDefault().GetValueOrDefault(0.00M);
              if(!alternativePrice.IsNullOrZero())
              {
                return alternativePrice;
              }
            }
            
            var exchangeRateValue = dbContext.Quotes.Where(x => x.Id == this.Entity.QuoteId).Select(x => x.ExchangeRateValue).FirstOrDefault();
            // The two customized paths multiply by the quote's exchange rate and the rest divide
            // by it. With price 10 and rate 2, the first gives 20 and the second gives 5.
            if (CustomizedCode.IsGardano() || CustomizedCode.IsQuameren())
            {
              return this.Entity.Price * exchangeRateValue;
            }
            else
            {
              return this.Entity.Price / exchangeRateValue;
            }
          }
          else
          {
            // In the default-currency branch only the customized paths compute a value, and the
            // inner default check repeats the outer one.
            if (CustomizedCode.IsGardano() || CustomizedCode.IsQuameren())
            {
              if (quote.Currency.IsDefault)
              {
                var bolCurrencyId = dbContext.Currencies
                  .Where(x => x.IsDeleted == false && (x.Code == "BOB" || x.Code == "BS"))
                  .Select(x => x.Id)
                  .FirstOrDefault();

                if (!bolCurrencyId.IsNullOrZero())
                {
                  // Takes the first rate dated on or after the quote date, in ascending order, for
                  // the first non-deleted currency with either listed code. When no rate exists,
                  // DefaultIfEmpty gives 0 and so does the result.
                  decimal bolExchangeRate =
                    dbContext.ExchangeRates
                    .Where(x => x.IsDeleted == false && x.CurrencyId == bolCurrencyId)
                    .Where(x => x.Date >= quote.Date)
                    .OrderBy(x => x.Date)
                    .Select(x => x.ExchangeRateValue)
                    .DefaultIfEmpty(0.00M)
                    .FirstOrDefault();

                  return this.Entity.Price * bolExchangeRate;
                }
              }
            }
          }
     
          return 0.00M;
        }
      }
    }

    /// <summary>
    /// Finds the cost of the estimate detail whose record id equals the cutter product type
    /// setting, among the details tied to the materials-type structure detail. Any exception along
    /// the way turns into null.
    /// </summary>
    public decimal? EstimateCutterCost
    {
      get
      {
        try
        {
          if (!this.Entity.EstimateId.IsNullOrZero())
          {
            using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
            {
              var estimate = dbContext.Estimates
                .Include("EstimateDetails.EstimateStructureDetail")
                .Where(x => x.Id == this.Entity.EstimateId).FirstOrDefault();

              var product = dbContext.Products
                .Include($"{nameof(Product.Boms)}.{nameof(Bom.BomComponents)}.{nameof(BomComponent.BomRouting)}.{nameof(BomRouting.BomRoutingMaterials)}.{nameof(BomRoutingMaterial.Product)}.{nameof(Product.ProductGroup)}.{nameof(ProductGroup.Material)}")
                .Where(x => x.Id == this.Entity.ProductId).FirstOrDefault();

              var cutter = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductGroupProductTypes:Cutter");

              var dynamicTypeMaterial = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.EstimateStructureDetailDynamicTypes:Materials");

              // Uses the structure of the first estimate detail, so an estimate without details
              // throws and the catch returns null.
              var estimateStructureId = estimate.EstimateDetails.FirstOrDefault().EstimateStructureDetail.EstimateStructureId;

              // Picks the first non-deleted structure detail of the materials dynamic type within
              // that structure.
              var estimateStructureDetail = dbContext.EstimateStructureDetails
                .Where(x => x.EstimateStructureId == estimateStructureId && x.DynamicTypeId == dynamicTypeMaterial && x.IsDeleted == false).FirstOrDefault();

              // A missing structure detail throws a null reference on .Id, which the catch also
              // turns into null.
              var cutterEstimateDetail = estimate.EstimateDetails
                .Where(x => x.EstimateStructureDetailId == estimateStructureDetail.Id && x.DynamicTableRecordId == cutter).FirstOrDefault();

              return cutterEstimateDetail?.Price;
            }
          }

          return null;
        }
        catch (Exception)
        {
          return null;
        }
        
      }
    }

    /// <summary>
    /// Builds "reference / row - date", for example "REF / 3 - " followed by the reference date as
    /// dd/MM/yyyy. The row and date parts appear only when they have values, and Entity.Quote must
    /// be loaded.
    /// </summary>
    public string QuoteCustomerReferenceString
    {
      get
      {
        var value = this.Entity.Quote.CustomerReference;
        if (this.Entity.Quote.CustomerReferenceRow.HasValue)
        {
          value = value + " / " + this.Entity.Quote.CustomerReferenceRow.ToString();
        }

        if (this.Entity.Quote.CustomerReferenceDate.HasValue)
        {
          value = value + string.Format(" - {0:dd/MM/yyyy}", this.Entity.Quote.CustomerReferenceDate);
        }

        return value;
      }
    }

    /// <summary>
    /// Shows "code - description". The ClosingCode getter runs twice, so two queries are made.
    /// </summary>
    public string ClosingCodeFullName
    {
      get 
      {
        if (!this.Entity.ClosingCodeId.IsNullOrZero())
        {
          return this.ClosingCode.Code + " - " + this.ClosingCode.Description;
        }

        return string.Empty;
      }
    }

    /// <summary>
    /// Finds the first non-deleted sales order row created from this quote row and shows its order
    /// number and row. RowNumber is zero-based, so row 0 becomes "01" and the result reads like
    /// "number.01".
    /// </summary>
    public string SalesOrderRowFullName
    {
      get
      {
        using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
        {
          var salesOrderRow = dbContext.SalesOrderRows.Include(x => x.Order).Where(x => x.QuoteRowId == this.Entity.Id && x.IsDeleted == false).FirstOrDefault();
          if (salesOrderRow != null)
          {
            string[] components = { salesOrderRow.Order.DocumentNumber?.Trim(), ((salesOrderRow.RowNumber + 1).ToString("00"))?.Trim() };
            return String.Join(".", components.Where(component => component != null && component != ""));
          }

          return string.Empty;
        }
      }
    }

    /// <summary>
    /// The label text comes from resources, so its wording depends on the loaded language.
    /// </summary>
    public string Status
    {
      get
      {
        if (this.Entity.IsClosed == true)
        {
          return App.Resources.GetByKey("Entities.Default.Properties.ClosedRow.Label");
        }
        else
        {
          return App.Resources.GetByKey("Entities.Default.Properties.OpenRow.Label");
        }
      }
    }

    /// <summary>
    /// Rounds to the number of decimals set on the product group, using the default to-even
    /// midpoint rule, so 12.345 with two decimals becomes 12.34. This needs a product with a group.
    /// </summary>
    public string QuantityString
    {
      get
      {
        return decimal.Round(this.Entity.Quantity, this.Product.ProductGroup.DecimalsNumber).ToString();
      }
    }

    /// <summary>
    /// The number of decimals comes from ParsedPriceDecimalsNumber, which depends on the currency
    /// and product.
    /// </summary>
    public string PriceString
    {
      get 
      {
        return decimal.Round(this.Entity.Price, this.ParsedPriceDecimalsNumber).ToString();
      }
    }

    /// <summary>
    /// Unlike DiscountString, this always formats both row discounts, even when they are zero.
    /// </summary>
    public string RowDiscountString
    {
      get
      {
        return String.Format("{0:N2}% + {1:N2}%", this.Entity.Discount1, this.Entity.Discount2);
      }
    }

    /// <summary>
    /// Picks the currency from the loaded quote navigation first, then from the quote loaded by id,
    /// and otherwise from the default currency. The product is also passed so the number of
    /// decimals can depend on it.
    /// </summary>
    public int ParsedPriceDecimalsNumber
    {
      get
      {
        if (this.Entity.Quote != null)
        {
          return CurrencyModel.GetCurrencyDecimals(this.Entity.Quote.CurrencyId, this.Entity.ProductId);
        }
        else if (this.Quote != null)
        {
          return CurrencyModel.GetCurrencyDecimals(this.Quote.CurrencyId, this.Entity.ProductId);
        }
        else
        {
          return CurrencyModel.GetCurrencyDecimals(CurrencyModel.GetDefaultCurrency().Id, this.Entity.ProductId);
        }
      }
    }

    /// <summary>
    /// Returns a telephone value from the destination's address books, filtered by the telephone
    /// document type and the customer-quote address type. It is empty when no destination is
    /// loaded.
    /// </summary>
    public string PhoneFirstDestination
    {
      get
      {
        if (this.Entity.Destination != null)
        {
          var telephoneTypeId = AddressBookModel.TelephoneTypeId;
          var quoteTypeId = AddressBookModel.CustomerQuoteTypeId;
          // Only the first non-deleted address book counts. When it has no matching detail the
          // inner FirstOrDefault yields null, and that null is returned even if a later book has a
          // match.
          return this.Entity.Destination.AddressBooks.Where(x => x.IsDeleted == false)
            .Select(x => x.AddressBookDetails.Where(y => y.IsDeleted == false && y.DocumentTypeId == telephoneTypeId && y.AddressTypeId == quoteTypeId).Select(y => y.Value).FirstOrDefault()).FirstOrDefault();
        }

        return string.Empty;
      }
    }

    /// <summary>
    /// First throws when EstimateId points to a missing estimate; the model is built from an entity
    /// loaded in a context that is disposed straight after.
    /// </summary>
    public EstimateModel EstimateModel
    {
      get 
      {
        if (!this.Entity.EstimateId.IsNullOrZero())
        {
          using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
          {
            var estimate = dbContext.Estimates.Where(x => x.Id == this.Entity.EstimateId).First();
            return new EstimateModel(estimate);
          }
        }
        else
        {
          return null;
        }
      }
    }

    /// <summary>
    /// Creates a model with no entity, for callers that assign or load one later.
    /// </summary>
    public QuoteRowModel()
    {
    }

    /// <summary>
    /// Loads the row by id through the base constructor, using the caller's context.
    /// </summary>
    public QuoteRowModel(int quoteRowId, ErpDatabaseContainer dbContext)
      : base(quoteRowId, dbContext)
    {
    }

    /// <summary>
    /// Same as the id constructor, with the navigation paths to include.
    /// </summary>
    public QuoteRowModel(int quoteRowId, ErpDatabaseContainer dbContext, List<string> includes)
      : base(quoteRowId, dbContext, includes)
    {
    }

    /// <summary>
    /// A null argument is replaced with a fresh QuoteRow, so Entity is never null after this
    /// constructor.
    /// </summary>
    public QuoteRowModel(QuoteRow entity = null)
        : base(entity != null ? entity : new QuoteRow())
    {
    }

    /// <summary>
    /// A row may become an order only if it is open and the quote's customer is not of the prospect
    /// type. Its product must either have no BOM or have a BOM whose status allows production
    /// orders, and quoteRow.Quote.Customer must be loaded.
    /// </summary>
    public static bool CanConvertToOrder(QuoteRow quoteRow)
    {
      if (quoteRow.IsClosed)
      {
        return false;
      }

      using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
      {
        var customerProspectTypeId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.CustomerTypes:Prospect");

        if (quoteRow.Quote.Customer.CustomerTypeId == customerProspectTypeId)
        {
          return false;
        }

        var bom = dbContext.Boms.Include("BomDetail.BomStatus").Where(x => x.ProductId == quoteRow.ProductId).AsNoTracking().FirstOrDefault();
        // When no BOM exists the row passes, so products without a BOM can always be ordered once
        // the first two checks pass.
        return (bom != null && bom.BomDetail.BomStatus.CanCreateProductionOrder) || bom == null;
      }
    }

    /// <summary>
    /// Builds one unsaved order from quote rows that all belong to the quote of the first row. Each
    /// row gets a sales order row with one delivery and copied charges, and also gets a production
    /// order row when every row has a BOM. An empty list throws at the first line.
    /// </summary>
    public static OrderModel ConvertToOrder(List<QuoteRowModel> quoteRowModels, bool allCharges)
    {
      using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
      {
        // Customer, series, references, discounts and currency all come from this single quote,
        // even for rows of other quotes in the list.
        var quote = quoteRowModels.FirstOrDefault().Entity.Quote;
        var order = new OrderModel(new Order());

        order.Entity.Date = DateTime.Today;
        order.Entity.CustomerId = quote.CustomerId.Value;
        order.Entity.SeriesId = quote.SeriesId;

        order.Entity.CustomerReference = quote.CustomerReference;
        order.Entity.CustomerReferenceRow = quote.CustomerReferenceRow;
        order.Entity.CustomerReferenceDate = quote.CustomerReferenceDate;
        // The order is locked, and production rows are created, only when every row's product has
        // a BOM. A single row without one skips production rows for the whole order.
        order.Entity.IsLocked = quoteRowModels.All(s => s.BomModel != null);

        foreach (var quoteRow in quoteRowModels.Select(x => x.Entity))
        {
          if (order.Entity.IsLocked)
          {
            var productionOrderRow = new ProductionOrderRowModel(new ProductionOrderRow());
            productionOrderRow.ProductId = quoteRow.ProductId;
            productionOrderRow.Entity.Quantity = quoteRow.Quantity;
            productionOrderRow.ProductionQuantity = quoteRow.Quantity;
            productionOrderRow.Entity.ProductionDate = DateTime.Today;

            productionOrderRow.Entity.CustomerReference = quote.CustomerReference;
            productionOrderRow.Entity.CustomerReferenceRow = quote.CustomerReferenceRow;
            productionOrderRow.Entity.CustomerReferenceDate = quote.CustomerReferenceDate;

            if (CustomizedCode.IsFentenia())
            {
              productionOrderRow.Entity.ShouldSync = false;
            }
            
            // The quality is that of the product, so a product without a quality throws here.
            var quality = dbContext.Products.Include(nameof(Product.Quality)).Where(x => x.Id == quoteRow.ProductId).First().Quality;
            var bom = dbContext.BomDetails.Include("ProductionQualityProduct").Where(x => x.Bom.ProductId == quoteRow.ProductId).FirstOrDefault();

            productionOrderRow.Entity.QualityId = quality.Id;
            // With no production-quality product the sheet size comes from the BOM detail.
            // Otherwise it comes from the first two dimensions of that product, converted to int
            // with to-even rounding, so 1200.5 becomes 1200.
            if (bom.ProductionQualityProductId.IsNullOrZero())
            {
              productionOrderRow.Entity.SheetWidth = bom?.SheetWidth ?? 0;
              productionOrderRow.Entity.SheetLength = bom?.SheetLength ?? 0;
            }
            else
            {
              productionOrderRow.Entity.SheetWidth = Convert.ToInt32(bom.ProductionQualityProduct.Dimension1 ?? 0.00M);
              productionOrderRow.Entity.SheetLength = Convert.ToInt32(bom.ProductionQualityProduct.Dimension2 ?? 0.00M);
            }

            var cutterProductTypeId = ProductGroupProductTypes.Cutter;
            // Finds the first BOM routing of the product that uses a non-deleted material of the
            // cutter product type and takes that material's product id; 0 means no cutter.
            var productId = dbContext.BomComponents.Include("BomRouting.BomRoutingMaterials.Product.ProductGroup.Material").Where(x => x.BomRoutingId != null && x.Bom.ProductId == quoteRow.ProductId && x.BomRouting.BomRoutingMaterials.Any(y => y.Product.ProductGroup.Material.ProductTypeId == cutterProductTypeId && y.IsDeleted == false)).FirstOrDefault()?.BomRouting.BomRoutingMaterials.FirstOrDefault(x => x.Product.ProductGroup.Material.ProductTypeId == cutterProductTypeId && x.IsDeleted == false)?.ProductId ?? 0;

            if (!productId.IsNullOrZero())
            {
              // The tool is linked only when a tool row exists for the cutter product.
              var tool = dbContext.Tools.Where(x => x.ProductId == productId).FirstOrDefault();
              if (tool != null)
              {
                productionOrderRow.Entity.ToolId = tool.Id;
              }
            }

            // Loads the product's BOM untracked, with its detail and the machine of each routing,
            // to choose how the production row is sourced.
            var confirmedBom = dbContext.Boms.Include("BomDetail").Include("BomComponents.BomRouting.Machine").AsNoTracking().Where(x => x.ProductId == quoteRow.ProductId).FirstOrDefault();
            if (confirmedBom != null)
            {
              var marketedMachineGroupId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineGroups:Marketed");
              // A single non-deleted routing on a machine of the marketed group means a bought
              // finished good. Otherwise the sheet availability of the BOM detail selects
              // purchased, customer-supplied or subcontractor-supplied sourcing, and anything else
              // is produced.
              if (confirmedBom.BomComponents.Where(x => x.BomRoutingId.HasValue && x.IsDeleted == false).Count() == 1 && confirmedBom.BomComponents.Where(x => x.BomRoutingId.HasValue && x.IsDeleted == false).First().BomRouting.Machine.MachineGroupId == marketedMachineGroupId)
              {
                productionOrderRow.Entity.ProductionOrderRowRoutingsModeId = ProductionOrderRowRoutingModel.PurchaseFinishedGoodId;
              }
              else if (confirmedBom.BomDetail.SheetAvailabilityId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.SheetAvailabilityTypes:Purchased"))
              {
                productionOrderRow.Entity.ProductionOrderRowRoutingsModeId = ProductionOrderRowRoutingModel.PurchaseCartonId;
              }
              else if (confirmedBom.BomDetail.SheetAvailabilityId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.SheetAvailabilityTypes:CustomerSupplied"))
              {
                productionOrderRow.Entity.ProductionOrderRowRoutingsModeId = ProductionOrderRowRoutingModel.CustomerSuppliedId;
              }
              else if (confirmedBom.BomDetail.SheetAvailabilityId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.SheetAvailabilityTypes:SubcontractorSupplied"))
              {
                productionOrderRow.Entity.ProductionOrderRowRoutingsModeId = ProductionOrderRowRoutingModel.SubcontractorSuppliedId;
              }
              else
              {
                productionOrderRow.Entity.ProductionOrderRowRoutingsModeId = ProductionOrderRowRoutingModel.ProducedId;
              }
            }
            else
            {
              productionOrderRow.Entity.ProductionOrderRowRoutingsModeId = ProductionOrderRowRoutingModel.ProducedId;
            }

            // Copies each non-deleted routing into a new production routing in sequence order,
            // with machine, in/out groups and counts, and pallet and bundle settings.
            var bomComponents = dbContext.BomComponents.Include("BomRouting").Where(x => x.Bom.ProductId == quoteRow.ProductId && x.BomRoutingId != null && x.IsDeleted == false).ToList();
            var bomRoutings = bomComponents.OrderBy(x => x.BomRouting.Sequence).Select(x => x.BomRouting).ToList();
            foreach (var bomRouting in bomRoutings)
            {
              var productionOrderRowRouting = new ProductionOrderRowRouting
              {
                MachineId = bomRouting.MachineId,

                ProductGroupIdIn = bomRouting.ProductGroupIdIn,
                ProductGroupIdOut = bomRouting.ProductGroupIdOut,

                NumberIn = bomRouting.NumberIn,
                NumberOut = bomRouting.NumberOut,

                Sequence = bomRouting.Sequence,

                QuantityPerBundle = bomRouting.QuantityPerBundle ?? default(int?),
                BundlesPerLayer = bomRouting.BundlesPerLayer ?? default(int?),

                VerticalBundlesPerPallet = bomRouting.VerticalBundlesPerPallet ?? default(int?),
                LayersPerPallet = bomRouting.LayersPerPallet ?? default(int?),
                QuantityPerPallet = bomRouting.QuantityPerPallet ?? default(int?),
                PalletTypeId = bomRouting.PalletTypeId ?? default(int?),

                IsPalletStrapped = bomRouting.IsPalletStrapped,
                IsPalletWrapped = bomRouting.IsPalletWrapped,
              };

              productionOrderRow.Entity.ProductionOrderRowRoutings.Add(productionOrderRowRouting);
            }

            // A sheet-type BOM changes the whole order's type, so one sheet row is enough to mark
            // the order as a sheets order.
            if (confirmedBom.Type == (int)BomType.SHEET)
            {
              order.Entity.TypeId = OrderModel.SheetsOrderId;
            }

            // RowNumber is the zero-based position in the order's production rows, and JobNumber
            // is that position plus one.
            order.Entity.ProductionOrderRows.Add(productionOrderRow.Entity);
            productionOrderRow.Entity.RowNumber = order.Entity.ProductionOrderRows.IndexOf(productionOrderRow.Entity);
            productionOrderRow.Entity.JobNumber = order.Entity.ProductionOrderRows.IndexOf(productionOrderRow.Entity) + 1;
          }

          // Defaults are filled from the order first and then from the customer and series, so the
          // values assigned afterwards override both.
          var salesOrderRow = new SalesOrderRowModel(new SalesOrderRow());

          SalesOrderRowModel.PopulateWithDefaults(salesOrderRow.Entity, order.Entity);
          SalesOrderRowModel.UpdateFromCustomer(order.Entity.CustomerId, order.Entity.SeriesId, salesOrderRow.Entity);

          salesOrderRow.ProductId = quoteRow.ProductId;
          // The quote's VAT replaces the customer default whenever the quote has one.
          if (quoteRow.Quote != null && quoteRow.Quote.VatId.HasValue)
          {
            if (salesOrderRow.Entity.VatId != quoteRow.Quote.VatId)
            {
              salesOrderRow.Entity.VatId = (int)quoteRow.Quote.VatId;
            }
          }

          var delivery = new Delivery();

          DeliveryModel.PopulateWithDefaults(delivery, order.Entity.CustomerId, salesOrderRow.Entity);
          var shouldPopulateDestinationOnDelivery = AppSettings.GetValue<bool>("ManufacturingInformations.ShouldPopulateDestinationOnDelivery");

          // The row's own destination wins. Only when it has none, the setting is on and the
          // defaults left the delivery without one does the customer's first non-deleted
          // destination get used.
          if (!quoteRow.DestinationId.IsNullOrZero())
          {
            delivery.DestinationId = quoteRow.DestinationId;
          }
          else if (shouldPopulateDestinationOnDelivery && delivery.DestinationId.IsNullOrZero())
          {
            delivery.DestinationId = dbContext.CustomersDestinations.Where(x => x.CustomerId == quote.CustomerId.Value && x.IsDeleted == false).Select(x => x.DestinationId).FirstOrDefault();
          }

          delivery.CustomerReference = quote.CustomerReference;
          delivery.CustomerReferenceRow = quote.CustomerReferenceRow;
          delivery.CustomerReferenceDate = quote.CustomerReferenceDate;

          salesOrderRow.Entity.Deliveries.Add(delivery);

          salesOrderRow.Quantity = quoteRow.Quantity;
          salesOrderRow.ShippingDate = DateTime.Today;
          salesOrderRow.Entity.Price = quoteRow.Price;
          // Quote discounts go to Discount1 and Discount2 while row discounts go to RowDiscount1
          // and RowDiscount2, matching the cascade in Amount.
          salesOrderRow.Entity.Discount1 = quote.Discount1;
          salesOrderRow.Entity.Discount2 = quote.Discount2;
          salesOrderRow.Entity.RowDiscount1 = quoteRow.Discount1;
          salesOrderRow.Entity.RowDiscount2 = quoteRow.Discount2;
          salesOrderRow.Entity.PriceDiscount = quoteRow.PriceDiscount;
          salesOrderRow.PaymentMethodId = quote.PaymentMethodId;
          salesOrderRow.Entity.CarriageTypeId = quote.CarriageTypeId;
          salesOrderRow.Entity.TransportTypeId = quote.TransportTypeId;
          salesOrderRow.Entity.DeadlineId = quote.DeadlineId;
          salesOrderRow.CurrencyId = quote.CurrencyId;
          salesOrderRow.Entity.QuoteRowId = quoteRow.Id;

          salesOrderRow.Entity.CustomerReference = quote.CustomerReference;
          salesOrderRow.Entity.CustomerReferenceRow = quote.CustomerReferenceRow;
          salesOrderRow.Entity.CustomerReferenceDate = quote.CustomerReferenceDate;

          // For the customized paths, when the quote uses the alternative currency, the sales row
          // keeps the quote's exchange rate. Its alternative price is the estimate's alternative
          // price when non-zero, otherwise the price multiplied by the rate.
          if (CustomizedCode.IsGardano() || CustomizedCode.IsQuameren())
          {
            if (quote.CurrencyId == salesOrderRow.GardanoAlternativeCurrency.Id)
            {
              if (!quoteRow.EstimateId.IsNullOrZero())
              {
                var alternativePrice = dbContext.Estimates.Where(x => x.Id == quoteRow.EstimateId).Select(x => x.AlternativePricePerUnit).FirstOrDefault().GetValueOrDefault(0.00M);
                if (!alternativePrice.IsNullOrZero())
                {
                  salesOrderRow.Entity.ExchangeRateValue = quote.ExchangeRateValue;
                  salesOrderRow.GardanoAlternativePrice = alternativePrice;
                }
                else
                {
                  salesOrderRow.Entity.ExchangeRateValue = quote.ExchangeRateValue;
                  salesOrderRow.GardanoAlternativePrice = quoteRow.Price * quote.ExchangeRateValue;
                }
              }
              else
              {
                salesOrderRow.Entity.ExchangeRateValue = quote.ExchangeRateValue;
                salesOrderRow.GardanoAlternativePrice = quoteRow.Price * quote.ExchangeRateValue;
              }
            }
          }

          // With allCharges, charges are gathered from every non-deleted row of the quote with the
          // same product, this row included. So two selected rows with the same product each
          // receive the full set.
          var orderCharges = new List<Charge>();
          if (allCharges)
          {
            foreach (var qr in quote.QuoteRows.Where(x => x.IsDeleted == false && x.ProductId == quoteRow.ProductId))
            {
              orderCharges.AddRange(qr.Charges.Where(x => x.IsDeleted == false));
            }
          }
          else
          {
            orderCharges.AddRange(quoteRow.Charges.Where(x => x.IsDeleted == false));
          }

          foreach (var orderCharge in orderCharges)
          {            
            // Each charge is reloaded untracked, so the instance moved below is separate from the
            // quote row's charge objects and unlinking it leaves them unchanged.
            var charge = dbContext.Charges.AsNoTracking().Where(x => x.Id == orderCharge.Id).First();
            // The quote row link is cleared and the sales row is set as owner, with its key reset
            // to 0, so the charge follows the new sales row when the order graph is saved.
            charge.QuoteRowId = default(int?);
            charge.QuoteRow = null;
            charge.SalesOrderRow = salesOrderRow.Entity;
            charge.SalesOrderRowId = 0;
            salesOrderRow.Entity.Charges.Add(charge);
          }

          order.Entity.SalesOrderRows.Add(salesOrderRow.Entity);
          // RowNumber is the zero-based position in the order's sales rows, matching the numbering
          // shown by SalesOrderRowFullName.
          salesOrderRow.Entity.RowNumber = order.Entity.SalesOrderRows.IndexOf(salesOrderRow.Entity);
        }

        return order;
      }
    }

    /// <summary>
    /// Adjusts an order already built from a multi-BOM to match a quote row. References, VAT and
    /// commercial terms are copied to every non-deleted row, all sales prices and discounts are
    /// cleared, and then price, discounts, the quote row link and charges go only to the sales row
    /// of the quoted product.
    /// </summary>
    public static OrderModel ParseMultiBomOrder(ErpDatabaseContainer dbContext, Order order, Quote quote, QuoteRow quoteRow, bool allCharges)
    {
      order.CustomerReference = quote.CustomerReference;
      order.CustomerReferenceRow = quote.CustomerReferenceRow;
      order.CustomerReferenceDate = quote.CustomerReferenceDate;

      foreach (var productionOrderRow in order.ProductionOrderRows.Where(x => x.IsDeleted == false))
      {
        productionOrderRow.CustomerReference = quote.CustomerReference;
        productionOrderRow.CustomerReferenceRow = quote.CustomerReferenceRow;
        productionOrderRow.CustomerReferenceDate = quote.CustomerReferenceDate;
      }

      foreach (var salesOrderRow in order.SalesOrderRows.Where(x => x.IsDeleted == false))
      {
        // The quote's VAT is read through quoteRow.Quote, while the other values come from the
        // quote parameter.
        if (quoteRow.Quote != null && quoteRow.Quote.VatId.HasValue)
        {
          if (salesOrderRow.VatId != quoteRow.Quote.VatId)
          {
            salesOrderRow.VatId = quoteRow.Quote.VatId;
          }
        }

        foreach (var delivery in salesOrderRow.Deliveries.Where(x => x.IsDeleted == false))
        {
          delivery.CustomerReference = quote.CustomerReference;
          delivery.CustomerReferenceRow = quote.CustomerReferenceRow;
          delivery.CustomerReferenceDate = quote.CustomerReferenceDate;
        }

        // The properties are set through a wrapping model that is disposed straight away; the
        // values stay on the shared sales row entity.
        using (var soModel = new SalesOrderRowModel(salesOrderRow))
        {
          soModel.PaymentMethodId = quote.PaymentMethodId;
          soModel.Entity.CarriageTypeId = quote.CarriageTypeId;
          soModel.Entity.TransportTypeId = quote.TransportTypeId;
          soModel.Entity.DeadlineId = quote.DeadlineId;
          soModel.CurrencyId = quote.CurrencyId;

          soModel.Entity.CustomerReference = quote.CustomerReference;
          soModel.Entity.CustomerReferenceRow = quote.CustomerReferenceRow;
          soModel.Entity.CustomerReferenceDate = quote.CustomerReferenceDate;
        }

        // Every sales row is reset to a zero price and zero discounts, so the component rows of
        // the multi-BOM carry no price of their own.
        salesOrderRow.Price = 0.00M;
        salesOrderRow.Discount1 = 0.00M;
        salesOrderRow.Discount2 = 0.00M;
        salesOrderRow.RowDiscount1 = 0.00M;
        salesOrderRow.RowDiscount2 = 0.00M;
        salesOrderRow.PriceDiscount = 0.00M;
      }

      // Only the first sales row whose product matches the quote row receives the price. With no
      // match, every row stays at zero and no charges are copied.
      var mainSalesOrderRow = order.SalesOrderRows.Where(x => x.ProductId == quoteRow.ProductId).FirstOrDefault();
      if (mainSalesOrderRow != null)
      {
        mainSalesOrderRow.QuoteRowId = quoteRow.Id;
        mainSalesOrderRow.Price = quoteRow.Price;
        mainSalesOrderRow.Discount1 = quote.Discount1;
        mainSalesOrderRow.Discount2 = quote.Discount2;
        mainSalesOrderRow.RowDiscount1 = quoteRow.Discount1;
        mainSalesOrderRow.RowDiscount2 = quoteRow.Discount2;
        mainSalesOrderRow.PriceDiscount = quoteRow.PriceDiscount;

        // Charges are gathered and moved with the same rules as in ConvertToOrder.
        var orderCharges = new List<Charge>();
        if (allCharges)
        {
          foreach (var qr in quote.QuoteRows.Where(x => x.IsDeleted == false && x.ProductId == quoteRow.ProductId))
          {
            orderCharges.AddRange(qr.Charges.Where(x => x.IsDeleted == false));
          }
        }
        else
        {
          orderCharges.AddRange(quoteRow.Charges.Where(x => x.IsDeleted == false));
        }

        foreach (var orderCharge in orderCharges)
        {
          var charge = dbContext.Charges.AsNoTracking().Where(x => x.Id == orderCharge.Id).First();
          charge.QuoteRowId = default(int?);
          charge.QuoteRow = null;
          charge.SalesOrderRow = mainSalesOrderRow;
          charge.SalesOrderRowId = 0;
          mainSalesOrderRow.Charges.Add(charge);
        }
      }

      return new OrderModel(order);
    }

    /// <summary>
    /// Returns the Type of the first non-deleted BOM of the product, or 0 when the product has
    /// none.
    /// </summary>
    public int GetBomType(ErpDatabaseContainer dbContext, int productId)
    {
      var bomType = 0;
      return dbContext.Boms.Where(x => x.ProductId == productId && x.IsDeleted == false).Select(x => x.Type).DefaultIfEmpty(bomType).FirstOrDefault();
    }

    /// <summary>
    /// Loads the row untracked with the given include paths in its own context and returns null
    /// when the id does not exist.
    /// </summary>
    public override QuoteRow GetEntity(int id, IEnumerable<string> defaultIncludes = null)
    {
      using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
      {
        IQueryable<QuoteRow> query = dbContext.QuoteRows;
        if (defaultIncludes != null)
        {
          foreach (var include in defaultIncludes)
          {
            query = query.Include(include);
          }
        }

        return query.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
      }
    }

    /// <summary>
    /// Materializes with ToList before the context closes, so the caller gets loaded, untracked
    /// rows that only hold the included navigations.
    /// </summary>
    public override IEnumerable<QuoteRow> GetEntities(Expression<Func<QuoteRow, bool>> predicate, IEnumerable<string> defaultIncludes = null)
    {
      using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
      {
        IQueryable<QuoteRow> query = dbContext.QuoteRows;
        if (defaultIncludes != null)
        {
          foreach (var include in defaultIncludes)
          {
            query = query.Include(include);
          }
        }

        return query.Where(predicate).AsNoTracking().ToList().AsEnumerable();
      }
    }

    /// <summary>
    /// Builds a text preview of the linked productions that ManageLinkedProductionQuotes would add.
    /// For each non-deleted row with an estimate, it writes the row number and then one line per
    /// linked BOM product.
    /// </summary>
    public static async Task<string> CheckLinkedProductionQuotes(ErpDatabaseContainer dbContext, List<QuoteRow> quoteRows)
    {
      var sb = new StringBuilder();
      foreach (var initialQuoteRow in quoteRows.Where(x => x.IsDeleted == false && x.EstimateId != null))
      {
        var linkedProductionList = await dbContext.LinkedProductions.Where(x => x.Bom.ProductId == initialQuoteRow.ProductId && x.IsDeleted == false).Select(x => new { Product = x.LinkedBom.Product, Ratio = x.Ratio }).AsNoTracking().ToListAsync();
        if (linkedProductionList.Any())
        {
          // RowNumber is printed as stored, padded to two digits.
          sb.AppendLine(string.Format("{0:00}", initialQuoteRow.RowNumber));
          foreach (var linkedProduction in linkedProductionList)
          {
            // The linked quantity is rounded up, so quantity 1000 with ratio 0.2505 gives 250.5
            // and is shown as 251.
            sb.AppendLine($"{linkedProduction.Product.Code} - {linkedProduction.Product.Description1} x {Math.Ceiling(initialQuoteRow.Quantity * linkedProduction.Ratio):N0}");
          }
        }
      }

      return sb.ToString();
    }

    /// <summary>
    /// For each non-deleted row with an estimate, builds a new estimate for every linked BOM of its
    /// product and returns one new quote row per estimate created. The rows are only built: nothing
    /// is added to dbContext or saved here.
    /// </summary>
    public static async Task<List<QuoteRow>> ManageLinkedProductionQuotes(ErpDatabaseContainer dbContext, List<QuoteRow> initialQuoteRows)
    {
      var additionalQuoteRows = new List<QuoteRow>();
      foreach (var initialQuoteRow in initialQuoteRows.Where(x => x.IsDeleted == false && x.EstimateId != null))
      {
        var linkedProductionList = await dbContext.LinkedProductions.Where(x => x.Bom.ProductId == initialQuoteRow.ProductId && x.IsDeleted == false).Select(x => new { BomId = x.LinkedBomId, Ratio = x.Ratio }).AsNoTracking().ToListAsync();
        if (linkedProductionList.Any())
        {
          var estimate = await dbContext.Estimates.Where(x => x.Id == initialQuoteRow.EstimateId).FirstOrDefaultAsync();
          foreach (var linkedProduction in linkedProductionList)
          {
            // The estimate build runs on a thread-pool thread and takes the customer, date,
            // destination, supplier and cost of the original estimate, with the quantity rounded
            // up as in the preview.
            var linkedEstimateId = await Task.Run(() =>
            {
              return EstimateModel.BuildEstimateAndGetId(
                null,
                linkedProduction.BomId,
                Math.Ceiling(initialQuoteRow.Quantity * linkedProduction.Ratio),
                estimate.CustomerId,
                estimate.Date,
                null,
                null,
                estimate.DestinationId,
                estimate.TrayAssemblySupplierId,
                true,
                estimate.CostId);
            });

            // When the build returns no id, that linked production is skipped and no row is added
            // for it.
            if (linkedEstimateId.HasValue)
            {
              var linkedPrice = 0.00M;
              if (linkedPrice.IsNullOrZero())
              {
                // The price is read from the estimate just built, loaded with its details, through
                // GetPrice.
                using (var estimateModel = new EstimateModel(linkedEstimateId.Value, dbContext, new List<string> { nameof(Estimate.EstimateDetails) }))
                {
                  linkedPrice = estimateModel.GetPrice(dbContext);
                }
              }

              // The product is found through the linked BOM, and First throws if the BOM or
              // product is missing.
              var linkedProductId = dbContext.Boms.Where(x => x.Id == linkedProduction.BomId).Select(x => x.Product).First().Id;
              var linkedProduct = dbContext.Products.Where(x => x.Id == linkedProductId).First();

              // The new row points back to the original through LinkedQuoteRow, copies the
              // product's descriptions and the estimate's destination, and starts open with zero
              // discounts.
              var linkedQuoteRow = new QuoteRow
              {
                LinkedQuoteRow = initialQuoteRow,
                EstimateId = linkedEstimateId,
                ProductId = linkedProduct.Id,
                Description1 = linkedProduct.Description1,
                Description2 = linkedProduct.Description2,
                Description3 = linkedProduct.Description3,
                Quantity = Math.Ceiling(initialQuoteRow.Quantity * linkedProduction.Ratio),
                DestinationId = estimate.DestinationId,
                Discount1 = 0.00M,
                Discount2 = 0.00M,
                Price = linkedPrice,
                IsClosed = false,
              };

              additionalQuoteRows.Add(linkedQuoteRow);
            }
          }
        }
      }

      return additionalQuoteRows;
    }

    /// <summary>
    /// Returns the entity when SaveChanges writes at least one row, including tracked changes to
    /// other entities in the same context; otherwise null.
    /// </summary>
    public override QuoteRow Save(ErpDatabaseContainer dbContext)
    {
      // A detached entity is added as new; an entity already tracked by this context is saved in
      // its current state.
      if (dbContext.Entry(this.Entity).State == System.Data.Entity.EntityState.Detached)
      {
        dbContext.QuoteRows.Add(this.Entity);
      }

      // SaveChanges also writes any other pending changes tracked by the same context.
      var changedSuccessfully = dbContext.SaveChanges();
      if (changedSuccessfully >= 1)
      {
        return this.Entity;
      }

      return null;
    }

    /// <summary>
    /// Deletes by the wrapped entity's Id through the overload below.
    /// </summary>
    public override bool Delete(ErpDatabaseContainer dbContext)
    {
      return this.Delete(this.Entity.Id, dbContext);
    }

    /// <summary>
    /// Removes the row itself rather than marking it deleted. Uses the given context, or a
    /// temporary one that is disposed here; a context passed in is left for the caller to dispose.
    /// </summary>
    public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
    {
      var disposable = false;
      if (dbContext == null)
      {
        dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString);
        disposable = true;
      }

      // First throws when the id does not exist.
      var quoteRow = dbContext.QuoteRows.Where(x => x.Id == id).First();

      dbContext.QuoteRows.Remove(quoteRow);
      var changedSuccessfully = dbContext.SaveChanges();
      if (disposable)
      {
        dbContext.Dispose();
      }
      
      // True only when SaveChanges reports exactly one written entry; any other count returns
      // false even though the changes were saved.
      if (changedSuccessfully == 1)
      {
        return true;
      }

      return false;
    }

    /// <summary>
    /// Returns non-deleted rows of the product with product group and quote loaded, newest quote
    /// date first.
    /// </summary>
    public static IEnumerable<QuoteRowModel> GetQuoteRowModels(int productId)
    {
      using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
      {
        // ToList runs the query before the context closes; the wrapping Select then runs lazily
        // over the loaded list.
        return dbContext.QuoteRows.Include("Product.ProductGroup").Include("Quote").Where(x => !x.IsDeleted && x.ProductId == productId).OrderByDescending(x => x.Quote.Date).ToList().Select(x => new QuoteRowModel(x));
      }        
    }

    /// <summary>
    /// Gathers notes inherited from the product and from the BOM that uses the product as a
    /// component. Each source applies only the linking rules whose usage targets that entity name.
    /// </summary>
    public override List<Note> ParseInheritedNotes(List<NoteUsageLinkingRule> noteUsageLinkingRules, ErpDatabaseContainer dbContext)
    {
      var notes = new List<Note>();

      if (!this.Entity.ProductId.IsNullOrZero())
      {
        // Product notes match on the product id as their table record id.
        var noteUsageIds = noteUsageLinkingRules.Where(x => x.NoteUsage.EntityName == "Product").Select(x => x.NoteUsageId).ToList();
        notes = notes.Concat(dbContext.Notes.Where(x => noteUsageIds.Contains(x.UsageId) && x.IsDeleted == false && x.TableRecordId == this.Entity.ProductId)).ToList();
      }

      if (!this.Entity.ProductId.IsNullOrZero())
      {
        var noteUsageIds = noteUsageLinkingRules.Where(x => x.NoteUsage.EntityName == "Bom").Select(x => x.NoteUsageId).ToList();
        // Takes the BOM id of the first non-deleted component using this product, falling back to
        // the BOM of its alternative cycle when the component has no direct BOM.
        int? bomId = dbContext.BomComponents.Where(x => x.ProductId == this.Entity.ProductId && x.IsDeleted == false).Select(x => x.BomId ?? x.BomAlternativeCycle.BomId).FirstOrDefault();
        if (!bomId.IsNullOrZero())
        {
          // Skipped when no component uses the product, since the id is then null or zero.
          notes = notes.Concat(dbContext.Notes.Where(x => noteUsageIds.Contains(x.UsageId) && x.IsDeleted == false && x.TableRecordId == bomId).ToList()).ToList();
        }
      }

      return notes;
    }

    /// <summary>
    /// Creates the error and warning validators on first use and keeps them, then lets the base
    /// class run them.
    /// </summary>
    public override bool Validate()
    {
      if (this.Validator == null)
      {
        this.Validator = new QuoteRowValidator();
      }

      if (this.WarningValidator == null)
      {
        this.WarningValidator = new QuoteRowWarningValidator();
      }

      return base.Validate();
    }
  }
}
