/*
 * Part of a row model for inbound product transactions that wraps a ProductTransactionRow entity
 * for data binding. Quantity and price properties write straight through to the entity and raise
 * change notification, while deposit location and per-pallet quantity are kept in model fields.
 * Several read-only properties open their own database context on the selected connection string
 * on every access. They look up paper type, BOM routings and machines, production quality, box
 * dimensions or recycling code from the row's product, and return an empty string or null when
 * nothing matches. InitializeProperties resets a new row's quantities and prices and picks its
 * ConaiPriceDate.
 */
using ERP.Core.Components;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.ComboBoxItems;
using ERP.Domain.Components;
using ERP.Domain.Helpers;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Runtime.CompilerServices;

namespace ERP.Core.Models
{
    public partial class DynaInboundProductTransactionRowModel : BaseModel<ProductTransactionRow, IGenericTable<ITableField>>
    {
        /// <summary>
        /// Each property from here through ExchangedInvoiceValuePerUnit reads and writes the
        /// matching Entity field directly and raises change notification under its own name, so the
        /// entity is always the single store for these values.
        /// </summary>
        public int ProductId
        {
            get => Entity.ProductId;
            set
            {
                Entity.ProductId = value;
                NotifyPropertyChanged(nameof(ProductId));
            }
        }

        public decimal MainQuantity
        {
            get => Entity.MainQuantity;
            set
            {
                Entity.MainQuantity = value;
                NotifyPropertyChanged(nameof(MainQuantity));
            }
        }

        public decimal AlternativeQuantity
        {
            get => Entity.AlternativeQuantity;
            set
            {
                Entity.AlternativeQuantity = value;
                NotifyPropertyChanged(nameof(AlternativeQuantity));
            }
        }

        public decimal? ValuePerUnit
        {
            get => Entity.ValuePerUnit;
            set
            {
                Entity.ValuePerUnit = value;
                NotifyPropertyChanged(nameof(ValuePerUnit));
            }
        }

        public decimal? InvoiceValuePerUnit
        {
            get => Entity.InvoiceValuePerUnit;
            set
            {
                Entity.InvoiceValuePerUnit = value;
                NotifyPropertyChanged(nameof(InvoiceValuePerUnit));
            }
        }

        public decimal? ExchangedInvoiceValuePerUnit
        {
            get => Entity.ExchangedInvoiceValuePerUnit;
            set
            {
                Entity.ExchangedInvoiceValuePerUnit = value;
                NotifyPropertyChanged(nameof(ExchangedInvoiceValuePerUnit));
            }
        }

        /// <summary>
        /// Unlike the neighbouring price properties, this one is stored in a model field rather
        /// than on Entity and raises no change notification when set.
        /// </summary>
        public decimal? AlternativeValuePerUnit { get => _alternativeValuePerUnit; set => _alternativeValuePerUnit = value; }

        /// <summary>
        /// The pallets (UDC) the row's quantity is packed on.
        /// </summary>
        public int UdcNumber
        {
            get => Entity.UdcNumber;
            set
            {
                Entity.UdcNumber = value;
                NotifyPropertyChanged(nameof(UdcNumber));
            }
        }

        /// <summary>
        /// The location the pallets made for the row are put in.
        /// </summary>
        public int DepositLocationId
        {
            // Held on the model, not on Entity, so setting it does not alter the wrapped
            // ProductTransactionRow.
            get => _depositLocationId;
            set
            {
                _depositLocationId = value;
                NotifyPropertyChanged(nameof(DepositLocationId));
            }
        }

        /// <summary>
        /// The quantity each pallet of the row holds when entered by hand (null when the BOM's
        /// figure or a single pallet is used).
        /// </summary>
        public decimal? QuantityPerPallet
        {
            // Held on the model, not on Entity; null is a valid state and is kept as is.
            get => _quantityPerPallet;
            set
            {
                _quantityPerPallet = value;
                NotifyPropertyChanged(nameof(QuantityPerPallet));
            }
        }

        public PaperType PaperType
        {
            get
            {
                // A new context is opened on every get, and the first non-deleted paper type range
                // for the row's product supplies the result; with no such range the
                // null-conditional returns null.
                using (var ctx = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    return ctx.PaperTypeProductRanges.Include("PaperType").Where(x => x.ProductId == Entity.ProductId && !x.IsDeleted).FirstOrDefault()?.PaperType;
            }
        }

        public string PaperTypeCode
        {
            get
            {
                // Reading PaperType here and again on the next line runs the lookup twice, each in
                // its own context; an empty string is returned when no paper type is found.
                if (PaperType != null)
                    return PaperType.Code;

                return string.Empty;
            }
        }
        private int _totalPallets;
        public int TotalPallets
        {
            // Plain model-held counter; change notification uses a string literal, so a rename
            // must update the literal too.
            get { return _totalPallets; }
            set
            {
                _totalPallets = value;
                NotifyPropertyChanged("TotalPallets");
            }
        }
        private int _palletIndex;
        public int PalletIndex
        {
            // Same pattern as TotalPallets: stored on the model and notified by a literal name.
            get { return _palletIndex; }
            set
            {
                _palletIndex = value;
                NotifyPropertyChanged("PalletIndex");
            }
        }
        public string CertificationRegistrationCode
        {
            get
            {
                // Read from application settings on every access, so it is the same for every row
                // and is not stored on Entity.
                return AppSettings.GetValue("AdministrativeInformations.HeadquartersInformation.CertificationRegistrationCode");
            }
        }

        public string MachinesProcessings
        {
            get
            {
                using (var ctx = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // The BOM is first sought through a non-deleted component for the row's own
                    // product.
                    var bomComponent = ctx.BomComponents.Where(x => !x.IsDeleted && x.ProductId == this.Entity.ProductId).FirstOrDefault();

                    // Fallback: with no such component and a non-zero production order row id, the
                    // component is sought for the production order row's product instead. First
                    // throws if no production order row has that id.
                    if (bomComponent == null && !this.Entity.ProductionOrderRowId.IsNullOrZero())
                    {
                        var productionOrderRow = ctx.ProductionOrderRows.Where(x => x.Id == this.Entity.ProductionOrderRowId).AsNoTracking().First();
                        bomComponent = ctx.BomComponents.Where(x => !x.IsDeleted && x.ProductId == productionOrderRow.ProductId).FirstOrDefault();
                    }
                    if (bomComponent != null)
                    {
                        // Routings are taken from every non-deleted routing linked to a
                        // non-deleted component of the same BOM, with MachineProcessing loaded so
                        // its code can be read after the query.
                        var bomRoutings = ctx.BomRoutings.Include("MachineProcessing").Where(x => !x.IsDeleted && x.BomComponents.Any(x => !x.IsDeleted && x.BomId == bomComponent.BomId)).ToList();

                        // Only routings with a machine processing id contribute; two routings with
                        // codes P1 and P2 yield "P1 - P2", and none yields an empty string.
                        return string.Join(" - ", bomRoutings.Where(x => !x.IsDeleted && x.MachineProcessingId.HasValue).Select(x => x.MachineProcessing.Code));

                    }
                    return string.Empty;
                }
            }
        }

        public string MachinesCodes
        {
            get
            {
                using (var ctx = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Same two-step BOM component lookup as MachinesProcessings, including the
                    // production order row fallback and its First call.
                    var bomComponent = ctx.BomComponents.Where(x => !x.IsDeleted && x.ProductId == this.Entity.ProductId).FirstOrDefault();

                    if (bomComponent == null && !this.Entity.ProductionOrderRowId.IsNullOrZero())
                    {
                        var productionOrderRow = ctx.ProductionOrderRows.Where(x => x.Id == this.Entity.ProductionOrderRowId).AsNoTracking().First();
                        bomComponent = ctx.BomComponents.Where(x => !x.IsDeleted && x.ProductId == productionOrderRow.ProductId).FirstOrDefault();
                    }
                    if (bomComponent != null)
                    {
                        var bomRoutings = ctx.BomRoutings.Include(x => x.Machine).Where(x => !x.IsDeleted && x.BomComponents.Any(x => !x.IsDeleted && x.BomId == bomComponent.BomId)).ToList();

                        // Joins the Machine codes of routings that have a MachineId, in query
                        // order, separated by " - ".
                        return string.Join(" - ", bomRoutings.Where(x => !x.IsDeleted && x.MachineId != null).Select(x => x.Machine.Code));
                    }
                    return string.Empty;
                }
            }
        }

        public string MachinesDescriptions
        {
            get
            {
                using (var ctx = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Same BOM component lookup as MachinesCodes; only the final projection
                    // differs.
                    var bomComponent = ctx.BomComponents.Where(x => !x.IsDeleted && x.ProductId == this.Entity.ProductId).FirstOrDefault();

                    if (bomComponent == null && !this.Entity.ProductionOrderRowId.IsNullOrZero())
                    {
                        var productionOrderRow = ctx.ProductionOrderRows.Where(x => x.Id == this.Entity.ProductionOrderRowId).AsNoTracking().First();
                        bomComponent = ctx.BomComponents.Where(x => !x.IsDeleted && x.ProductId == productionOrderRow.ProductId).FirstOrDefault();
                    }
                    if (bomComponent != null)
                    {
                        var bomRoutings = ctx.BomRoutings.Include(x => x.Machine).Where(x => !x.IsDeleted && x.BomComponents.Any(x => !x.IsDeleted && x.BomId == bomComponent.BomId)).ToList();

                        // Joins the Machine descriptions instead of codes, using the same routing
                        // filter and separator.
                        return string.Join(" - ", bomRoutings.Where(x => !x.IsDeleted && x.MachineId != null).Select(x => x.Machine.Description));
                    }
                    return string.Empty;
                }
            }
        }

        public Quality ProductionQuality
        {
            get
            {
                using (var ctx = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {

                    // Only the row's own product is searched here; unlike the machine properties
                    // there is no fallback to the production order row's product.
                    var bomComponent = ctx.BomComponents
                        .Where(x => !x.IsDeleted && x.ProductId == this.Entity.ProductId)
                        .AsNoTracking().FirstOrDefault();

                    if (bomComponent != null)
                    {
                        // The production quality of the first non-deleted BOM detail of that BOM
                        // is returned, which may itself be null.
                        var productionQuality = ctx.BomDetails.Include(x => x.ProductionQuality)
                            .Where(x => !x.IsDeleted && x.BomId == bomComponent.BomId)
                            .Select(x => x.ProductionQuality)
                            .FirstOrDefault();

                        return productionQuality;
                    }

                    return null;
                }
            }
        }

        public int? OrderETA
        {
            get
            {
                // Days from today to the sales order row's shipping date, e.g. a shipping date ten
                // days ahead gives 10 and a past date gives a negative number. TimeSpan.Days drops
                // any part day.
                if (ProductionOrderRowModel?.SalesOrderRowModelAsync != null)
                    return (ProductionOrderRowModel.SalesOrderRowModelAsync.Entity.ShippingDate - DateTime.Today).Days;

                return null;
            }
        }

        public ProductModel ProductModel
        {
            get
            {
                // A new ProductModel is built on every access, so two reads return different
                // instances.
                if (Product != null)
                    return new ProductModel(Product);

                return null;
            }
        }

        public string Dimensions
        {
            get
            {
                // BOMs of the Sheet type are excluded, so only a BOM of another type for the row's
                // product can supply box sizes.
                var bomType = BomTypes.Sheet;
                decimal width = 0, length = 0, height = 0;

                using (var ctx = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    var bomDetail = ctx.BomDetails.Include(x => x.Bom).Include(x => x.BoxSizePrintingModeIdComboBoxItem)
                        .Where(x => x.Bom.ProductId == this.Entity.ProductId &&
                        x.Bom.Type != bomType)
                        .FirstOrDefault();

                    if (bomDetail != null)
                    {
                        // The printing mode's name picks the size set: "Interne" uses the internal
                        // box measures, any other name uses the outer ones.
                        if (bomDetail.BoxSizePrintingModeIdComboBoxItem.Name == "Interne")
                        {
                            width = (decimal)bomDetail.BoxInternalWidth;
                            length = (decimal)bomDetail.BoxInternalLength;
                            height = (decimal)bomDetail.BoxInternalHeight;
                        }
                        else
                        {
                            width = (decimal)bomDetail.BoxWidth;
                            length = (decimal)bomDetail.BoxLength;
                            height = (decimal)bomDetail.BoxHeight;
                        }
                    }
                    else
                    {
                        // Without a matching BOM detail, the row's own three dimensions are used
                        // in the same order.
                        width = Entity.Dimension1;
                        length = Entity.Dimension2;
                        height = Entity.Dimension3;
                    }
                }

                var result = string.Empty;

                // Parts are appended only while each is non-zero, and a zero part stops all later
                // ones. For example 300, 200, 0 gives "300 x 200"; 300, 0, 150 gives "300"; and a
                // zero width gives an empty string.
                if (!((decimal?)width).IsNullOrZero())
                    result += $"{width}";
                else
                    return result;

                if (!((decimal?)length).IsNullOrZero())
                    result += $" x {length}";
                else
                    return result;

                if (!((decimal?)height).IsNullOrZero())
                    result += $" x {height}";

                return result;
            }
        }

        public decimal GrossWeight
        {
            get
            {
                // For the Elrorio customization weights are rounded down to whole units, e.g.
                // 12.8 becomes 12; everyone else gets the exact value.
                if (CustomizedCode.IsElrorio())
                    return Math.Floor(ProductTransactionHelpers.GetGrossWeight(this.Entity.Id));
                else
                    return ProductTransactionHelpers.GetGrossWeight(this.Entity.Id);
            }
        }

        public decimal NetWeight
        {
            get
            {
                // Follows the same customization rule as GrossWeight: the helper's value is
                // floored, so 7.9 becomes 7, otherwise it is returned unchanged.
                if (CustomizedCode.IsElrorio())
                    return Math.Floor(ProductTransactionHelpers.GetNetWeight(this.Entity.Id));
                else
                    return ProductTransactionHelpers.GetNetWeight(this.Entity.Id);
            }
        }

        public RecyclingCode RecyclingCode
        {
            get
            {
                using (var ctx = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Projects the product's recycling code in the query; null when no product has
                    // the row's product id.
                    var recyclingCode = ctx.Products.Where(x => x.Id == this.Entity.ProductId).Select(x => x.RecyclingCode).FirstOrDefault();

                    return recyclingCode;
                }
            }
        }

        public DynaInboundProductTransactionRowModel() { }

        public DynaInboundProductTransactionRowModel(int inboundProductTransactionRowId, ErpDatabaseContainer dbContext)
            : base(inboundProductTransactionRowId, dbContext) { }

        public DynaInboundProductTransactionRowModel(int inboundProductTransactionRowId, ErpDatabaseContainer dbContext, List<string> includes)
            : base(inboundProductTransactionRowId, dbContext, includes) { }

        /// <summary>
        /// A null argument is replaced with a fresh ProductTransactionRow, so Entity is never null
        /// after this constructor.
        /// </summary>
        public DynaInboundProductTransactionRowModel(ProductTransactionRow entity = null) : base(entity ?? new Database.ProductTransactionRow()) { }

        public void InitializeProperties()
        {
            // The nested ifs set ConaiPriceDate in this order: the transaction's transport date,
            // when the setting is on and the date exists; otherwise the document date. Without a
            // parent transaction, today's date is used.
            if (Entity.ProductTransaction != null)
                if (AppSettings.GetValue<bool>("DepositInformations.ShouldUseTransportDateTime") && Entity.ProductTransaction.TransportDateTime.HasValue)
                    Entity.ConaiPriceDate = Entity.ProductTransaction.TransportDateTime.Value.Date;
                else
                    Entity.ConaiPriceDate = Entity.ProductTransaction.DocumentDate;
            else
                Entity.ConaiPriceDate = DateTime.Now.Date;

            // Quantities, prices, invoice figures and both discounts are reset to zero, and
            // CreationDate is stamped with the current time, so this should run only on a row
            // being created.
            Entity.MainQuantity = Decimal.Zero;
            Entity.ValuePerUnit = default(decimal);
            Entity.AlternativeQuantity = Decimal.Zero;
            // Goes through the property, which writes the model field, because this value has no
            // Entity counterpart.
            AlternativeValuePerUnit = default(decimal);
            Entity.InvoiceQuantity = default(decimal);
            Entity.InvoiceValuePerUnit = default(decimal);
            Entity.CreationDate = DateTime.Now;
            Entity.Discount1 = default(decimal);
            Entity.Discount2 = default(decimal);
            Entity.ValuePerUnitDiscount = default(decimal);
            using (var ctx = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // The exchanged invoice price is reset only when the row has a non-default
                // currency and the database holds a non-deleted default currency to convert into;
                // otherwise it is left untouched.
                if (Currency != null && !Currency.IsDefault)
                    if (ctx.Currencies.Any(x => x.IsDefault && !x.IsDeleted))
                        Entity.ExchangedInvoiceValuePerUnit = default(decimal);
            }
        }
    }
}
