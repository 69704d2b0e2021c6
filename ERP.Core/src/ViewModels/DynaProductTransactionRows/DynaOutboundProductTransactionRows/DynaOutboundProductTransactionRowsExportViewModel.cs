/*
 * Prepares outbound product transaction rows for export. A static loader turns a set of
 * transactions into row models, and the view model supplies the columns a user can choose from.
 * Each constructor hands its source to the base export view model, either a paginator of row
 * entities or a sequence that is already built, and then calls LoadUserDynaExportableFields. The
 * loader opens its own database context, eagerly loads every related entity the columns read, and
 * returns rows sorted by document date, document number and row number. ModelBuilder wraps single
 * entities the same way, and LoadExportableFields defines all 57 columns by label, value selector
 * and position.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components.Paginator;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;

namespace ERP.Core.ViewModels.DynaProductTransactionRows.DynaOutboundProductTransactionRows
{
    /// <summary>
    /// The first type argument is the row model that every column selector in LoadExportableFields
    /// reads from. The second is the database entity that the paginator yields and that
    /// ModelBuilder wraps into that model.
    /// </summary>
    public class DynaOutboundProductTransactionRowsExportViewModel : DynaExportViewModel<DynaOutboundProductTransactionRowModel, ProductTransactionRow>
    {
        /// <summary>
        /// Entities arrive page by page through the paginator handed to the base. The base
        /// constructor runs before this body, so the user's field selection is loaded only after
        /// the base has received its source.
        /// </summary>
        public DynaOutboundProductTransactionRowsExportViewModel(Paginator<ProductTransactionRow> paginator) : base(paginator)
        {
            // Both constructors end with this same call, so either source gets the same field
            // setup.
            LoadUserDynaExportableFields();
        }

        /// <summary>
        /// Takes models that are already built, such as the list returned by
        /// LoadDynaOutboundProductTransactionRowsExportViewModel, whose return type matches this
        /// parameter.
        /// </summary>
        public DynaOutboundProductTransactionRowsExportViewModel(IEnumerable<DynaOutboundProductTransactionRowModel> query) : base(query)
        {
            LoadUserDynaExportableFields();
        }

        /// <summary>
        /// Returns one model per row that belongs to any of the given transactions and is not
        /// flagged IsDeleted. An input query that matches no transactions yields an empty list. The
        /// result is a fully materialized list, so enumerating it later does not touch the database
        /// again.
        /// </summary>
        public static IEnumerable<DynaOutboundProductTransactionRowModel> LoadDynaOutboundProductTransactionRowsExportViewModel(IQueryable<ProductTransaction> productTransactions)
        {
            // The context is disposed when the method returns. For that reason every navigation
            // the export columns read is loaded here through the Include calls below rather than
            // afterwards.
            using var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
            // The transaction query runs once here, on its own, and only the ids are kept in
            // memory. The row query below can then filter with Contains over a plain list. For
            // example, ids [5, 9] keep only rows whose ProductTransactionId is 5 or 9.
            var productTransactionsId = productTransactions.Select(x => x.Id).ToList();

            // Each Include matches navigations read by the column selectors. For example,
            // ProductTransaction.Deposit feeds the Description shown at order 3, and
            // Product.ProductGroup loads both the product (order 32) and its group (order 31).
            // AsNoTracking returns entities without change tracking, because they are only read
            // for export. ToList runs the SQL before the Select, so the model constructor and the
            // sorting run in memory. The sort is by document date, then document number, then row
            // number. For example, two rows of the same document with RowNumber 2 and 1 come out
            // as 1 then 2.
            return context.ProductTransactionRows
                .Include(x => x.ProductTransaction.Deposit).Include(x => x.ProductTransaction.Plant)
                .Include(x => x.ProductTransaction.Destination).Include(x => x.ProductTransaction.InvoiceCustomer)
                .Include(x => x.ProductTransaction.PaymentMethod).Include(x => x.ProductTransaction.Deadline)
                .Include(x => x.ProductTransaction.CarriageType).Include(x => x.ProductTransaction.TransportType)
                .Include(x => x.ProductTransaction.Carrier).Include(x => x.ProductTransaction.SubCarrier)
                .Include(x => x.ProductTransaction.SalesAgent).Include(x => x.ProductTransaction.Currency)
                .Include(x => x.ProductTransaction.Trip).Include(x => x.ProductTransaction.Driver)
                .Include(x => x.Product.ProductGroup).Include(x => x.ProductCategory)
                .Include(x => x.MainMeasureUnit).Include(x => x.AlternativeMeasureUnit)
                .Include(x => x.InvoiceMeasureUnit).Include(x => x.Certification)
                .Include(x => x.Declaration)
                .Where(x => productTransactionsId.Contains(x.ProductTransactionId) && !x.IsDeleted)
                .AsNoTracking()
                .ToList()
                .Select(x =>
                {
                    // Each entity is wrapped as soon as it leaves the database. The ordering that
                    // follows reads the row back through the model's Entity property.
                    var dynaOutboundProductTransactionRowModel = new DynaOutboundProductTransactionRowModel(x);
                    return dynaOutboundProductTransactionRowModel;
                })
                .OrderBy(x => x.Entity.ProductTransaction.DocumentDate)
                .ThenBy(x => x.Entity.ProductTransaction.DocumentNumber)
                .ThenBy(x => x.Entity.RowNumber)
                .ToList();
        }

        /// <summary>
        /// Gives the base a way to build a model from a single entity, the same wrapping the static
        /// loader applies. The default null is forwarded unchanged to the model constructor.
        /// </summary>
        public override DynaOutboundProductTransactionRowModel ModelBuilder(ProductTransactionRow entity = null)
        {
            return new DynaOutboundProductTransactionRowModel(entity);
        }

        /// <summary>
        /// Each column is built from three parts: a label read from the application resources by
        /// key, a selector that takes a row model, and an order. Orders 0 to 26 read the
        /// transaction header or values the model computes for it, such as holder code and name,
        /// state and rows total. These values repeat on every row of the same transaction. Orders
        /// 27 to 56 read the row itself, its product, measure units, prices and discounts, plus
        /// strings and references the model derives. Selectors that follow navigations return
        /// loaded values only when the entity's related data was loaded, as the static loader does
        /// with Include.
        /// </summary>
        public override void LoadExportableFields()
        {
            base.LoadExportableFields();
            // ExportableFields is replaced here after base.LoadExportableFields() runs, so this
            // list, not whatever the base builds, is what the user chooses from. Each order
            // value fixes the column's position; the values run from 0 to 56 with no gaps or
            // repeats, so a new column must take a free number and any later ones shift to keep
            // the order continuous.
            ExportableFields = new()
            {
                new(
                    App.Resources.GetByKey("Entities.ProductTransaction.Properties.DocumentNumber.Label"),
                    x => x.Entity.ProductTransaction.DocumentNumber,
                    order: 0),
                new(
                    App.Resources.GetByKey("Entities.ProductTransaction.Properties.EmissionDate.Label"),
                    x => x.Entity.ProductTransaction.DocumentDate,
                    order: 1),
                new(
                    App.Resources.GetByKey("Entities.ProductTransaction.Properties.TransportDate.Label"),
                    x => x.Entity.ProductTransaction.TransportDateTime,
                    order: 2),
                new(
                    App.Resources.GetByKey("Entities.DepositLocation.Properties.Deposit.Label"),
                    x => x.Entity.ProductTransaction.Deposit.Description,
                    order: 3),
                new(
                    App.Resources.GetByKey("Entities.ProductStock.Properties.HolderCode.Label"),
                    x => x.OutboundProductTransactionModel.HolderCodeAsync,
                    order: 4),
                new(
                    App.Resources.GetByKey("Entities.ProductStock.Properties.HolderName.Label"),
                    x => x.OutboundProductTransactionModel.HolderNameAsync,
                    order: 5),
                new(
                    App.Resources.GetByKey("Entities.ProductTransaction.Properties.Plant.Label"),
                    x => x.Entity.ProductTransaction.Plant.Name1,
                    order: 6),
                new(
                    App.Resources.GetByKey("Entities.ProductTransaction.Properties.Destination.Label"),
                    x => x.Entity.ProductTransaction.Destination.Name1,
                    order: 7),
                new(
                    App.Resources.GetByKey("Entities.ProductTransaction.Properties.InvoiceCustomer.Label"),
                    x => x.Entity.ProductTransaction.InvoiceCustomer.Name1,
                    order: 8),
                new(
                    App.Resources.GetByKey("Entities.Customer.Properties.PaymentMethod.Label"),
                    x => x.Entity.ProductTransaction.PaymentMethod.Description,
                    order: 9),
                new(
                    App.Resources.GetByKey("Entities.Default.Properties.Deadline.Label"),
                    x => x.Entity.ProductTransaction.Deadline.Description,
                    order: 10),
                new(
                    App.Resources.GetByKey("Entities.Customer.Properties.CarriageType.Label"),
                    x => x.Entity.ProductTransaction.CarriageType.Description,
                    order: 11),
                new(
                    App.Resources.GetByKey("Entities.Customer.Properties.TransportType.Label"),
                    x => x.Entity.ProductTransaction.TransportType.Description,
                    order: 12),
                new(
                    App.Resources.GetByKey("Entities.Header.Properties.Discount.Label"),
                    x => x.Entity.ProductTransaction.Discount1,
                    order: 13),
                new(
                    App.Resources.GetByKey("Entities.Header.Properties.Discount2.Label"),
                    x => x.Entity.ProductTransaction.Discount2,
                    order: 14),
                new(
                    App.Resources.GetByKey("Entities.ProductTransaction.Properties.Carrier.Label"),
                    x => x.Entity.ProductTransaction.Carrier.Description,
                    order: 15),
                new(
                    App.Resources.GetByKey("Entities.ProductTransaction.Properties.SubCarrier.Label"),
                    x => x.Entity.ProductTransaction.SubCarrier.Description,
                    order: 16),
                new(
                    App.Resources.GetByKey("Entities.Customer.Properties.SalesAgent.Label"),
                    x => x.Entity.ProductTransaction.SalesAgent.Description,
                    order: 17),
                new(
                    App.Resources.GetByKey("Entities.ProductTransaction.Properties.State.Label"),
                    x => x.OutboundProductTransactionModel.StateTranslated,
                    order: 18),
                new(
                    App.Resources.GetByKey("Entities.Default.Properties.Currency.Label"),
                    x => x.Entity.ProductTransaction.Currency.Code,
                    order: 19),
                new(
                    App.Resources.GetByKey("Entities.Default.Properties.ExchangeRate.Label"),
                    x => x.Entity.ProductTransaction.ExchangeRateValue,
                    order: 20),
                new(
                    App.Resources.GetByKey("Entities.ProductTransaction.Properties.ExternalDocumentNumber.Label"),
                    x => x.Entity.ProductTransaction.ExternalDocumentNumber,
                    order: 21),
                new(
                    App.Resources.GetByKey("Entities.ProductTransaction.Properties.TripDocumentNumber.Label"),
                    x => x.Entity.ProductTransaction.Trip.DocumentNumber,
                    order: 22),
                new(
                    App.Resources.GetByKey("Entities.ProductTransaction.Properties.InvoiceNumber.Label"),
                    x => x.Entity.ProductTransaction.InvoiceNumber,
                    order: 23),
                new(
                    App.Resources.GetByKey("Entities.ProductTransaction.Properties.InvoiceDate.Label"),
                    x => x.Entity.ProductTransaction.InvoiceDate,
                    order: 24),
                new(
                    App.Resources.GetByKey("Entities.CarriersDrivers.Driver.Label"),
                    x => x.Entity.ProductTransaction.Driver.Name1,
                    order: 25),
                new(
                    App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.AmountValue.Label"),
                    x => x.OutboundProductTransactionModel.RowsTotal,
                    order: 26),
                new(
                    App.Resources.GetByKey("Entities.Default.Properties.RowNumber.Label"),
                    x => x.Entity.RowNumber,
                    order: 27),
                new(
                    App.Resources.GetByKey("Entities.PurchaseOrders.Properties.PurchaseOrder.Label"),
                    x => x.PurchaseOrderRowString,
                    order: 28),
                new(
                    App.Resources.GetByKey("ComboBoxes.TransactionTypeReferences.Items.SalesOrder"),
                    x => x.DeliveryString,
                    order: 29),
                new(
                    App.Resources.GetByKey("Entities.SalesOrder.Properties.ProductionOrder.Label"),
                    x => x.ProductionOrderRowString,
                    order: 30),
                new(
                    App.Resources.GetByKey("Entities.ProductValues.Properties.ProductGroup.Label"),
                    x => x.Entity.Product.ProductGroup.Description,
                    order: 31),
                new(
                    App.Resources.GetByKey("ComboBoxes.PaperPrevisionsProductsReportFilter.Product.Box"),
                    x => x.Entity.Product.Code,
                    order: 32),
                new(
                    App.Resources.GetByKey("Entities.ProductionOrderRow.Properties.CustomerReference.Label"),
                    x => x.ProductCustomerReference,
                    order: 33),
                new(
                    App.Resources.GetByKey("Entities.Product.Properties.CommodityCategory.Label"),
                    x => x.Entity.ProductCategory.Description,
                    order: 34),
                new(
                    App.Resources.GetByKey("Entities.Product.Properties.Description.Label"),
                    x => x.Entity.Description1,
                    order: 35),
                new(
                    App.Resources.GetByKey("Entities.Product.Properties.Description2.Label"),
                    x => x.Entity.Description2,
                    order: 36),
                new(
                    App.Resources.GetByKey("Entities.Product.Properties.Description3.Label"),
                    x => x.Entity.Description3,
                    order: 37),
                new(
                    App.Resources.GetByKey("Entities.Default.Properties.BaseDimension1.Label"),
                    x => x.Entity.Dimension1,
                    order: 38),
                new(
                    App.Resources.GetByKey("Entities.Default.Properties.BaseDimension2.Label"),
                    x => x.Entity.Dimension2,
                    order: 39),
                new(
                    App.Resources.GetByKey("Entities.Default.Properties.BaseDimension3.Label"),
                    x => x.Entity.Dimension3,
                    order: 40),
                new(
                    App.Resources.GetByKey("Entities.ProductTransaction.Properties.MainQuantity.Label"),
                    x => x.Entity.MainQuantity,
                    order: 41),
                new(
                    App.Resources.GetByKey("Entities.ProductTransaction.Properties.AlternativeQuantity.Label"),
                    x => x.Entity.AlternativeQuantity,
                    order: 42),
                new(
                    App.Resources.GetByKey("Entities.ProductTransaction.Properties.InvoiceQuantity.Label"),
                    x => x.Entity.InvoiceQuantity,
                    order: 43),
                new(
                    App.Resources.GetByKey("Entities.Product.Properties.ShortMainMeasureUnit.Label"),
                    x => x.Entity.MainMeasureUnit.Description,
                    order: 44),
                new(
                    App.Resources.GetByKey("Entities.Default.Properties.ShortAlternativeMeasureUnit.Label"),
                    x => x.Entity.AlternativeMeasureUnit.Description,
                    order: 45),
                new(
                    App.Resources.GetByKey("Entities.Product.Properties.ShortInvoiceMeasureUnit.Label"),
                    x => x.Entity.InvoiceMeasureUnit.Description,
                    order: 46),
                new(
                    App.Resources.GetByKey("Entities.ProductTransaction.Properties.ShortMainValuePerUnit.Label"),
                    x => x.Entity.ValuePerUnit,
                    order: 47),
                new(
                    App.Resources.GetByKey("Entities.ProductTransaction.Properties.ShortAlternativeValuePerUnit.Label"),
                    x => x.AlternativeValuePerUnit,
                    order: 48),
                new(
                    App.Resources.GetByKey("Entities.ProductTransaction.Properties.ShortInvoiceValuePerUnit.Label"),
                    x => x.Entity.InvoiceValuePerUnit,
                    order: 49),
                new(
                    App.Resources.GetByKey("Entities.DiscountProductCategory.RowDiscount1.Label"),
                    x => x.Entity.Discount1,
                    order: 50),
                new(
                    App.Resources.GetByKey("Entities.DiscountProductCategory.RowDiscount2.Label"),
                    x => x.Entity.Discount2,
                    order: 51),
                new(
                    App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.DiscountAmount.Label"),
                    x => x.Entity.DiscountAmount,
                    order: 52),
                new(
                    App.Resources.GetByKey("Entities.ProductTransaction.Properties.UdcNumber.Label"),
                    x => x.Entity.UdcNumber,
                    order: 53),
                new(
                    App.Resources.GetByKey("Entities.Product.Properties.Certification.Label"),
                    x => x.Certification.Description,
                    order: 54),
                new(
                    App.Resources.GetByKey("Entities.Product.Properties.Declaration.Label"),
                    x => x.Declaration.Description,
                    order: 55),
                new(
                    App.Resources.GetByKey("Entities.Default.Properties.IsClosed.Label"),
                    x => x.Entity.IsClosed,
                    order: 56),
            };
        }
    }
}
