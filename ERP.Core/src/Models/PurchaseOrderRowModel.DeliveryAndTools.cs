using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Runtime.CompilerServices;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Utilities.MathExtensions;
using ERP.Core.ViewModels;

#nullable enable
namespace ERP.Core.Models
{
  public partial class PurchaseOrderRowModel : BaseModel<PurchaseOrderRow, IGenericTable<ITableField>>
  {
    /// <summary>
    /// Gets the machines used by the current row.
    /// </summary>
    public List<Machine> Machines
    {
      get
      {
        // The reason id decides the lookup. Reason 4 reads machines through stereo definitions,
        // and reason 5 reads them through tools. Any other reason gives an empty list, and the
        // database is never touched.
        if (Entity.PurchaseOrder.PurchaseOrderReasonId == 4)
        {
          List<Machine> machines = new List<Machine>();
          using (ErpDatabaseContainer erpContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
          {
            // FirstOrDefault gives 0 when the product has no stereo definition. The IsNullOrZero
            // check below treats that 0 as "not found" and keeps the list empty.
            int stereoId = erpContext.StereoDefinitions.Where(x => x.ProductId == this.Entity.ProductId).Select(x => x.Id).FirstOrDefault();
            if (!((int?)stereoId).IsNullOrZero())
            {
              // Each read opens a new context and disposes it before returning. The Machine
              // objects returned are therefore detached from any context.
              machines = erpContext.StereoDefinitionsMachines.Where(x => x.StereoDefinitionId == stereoId).Select(x => x.Machine).ToList();
            }
          }
          return machines;
        }
        else if (Entity.PurchaseOrder.PurchaseOrderReasonId == 5)
        {
          List<Machine> machines = new List<Machine>();
          using (ErpDatabaseContainer erpContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
          {
            // As with stereo definitions, a missing tool gives 0. The machine query is skipped in
            // that case.
            int toolId = erpContext.Tools.Where(x => x.ProductId == this.Entity.ProductId).Select(x => x.Id).FirstOrDefault();
            if (!((int?)toolId).IsNullOrZero())
            {
              machines = erpContext.ToolsMachines.Where(x => x.ToolId == toolId).Select(x => x.Machine).ToList();
            }
          }
          return machines;
        }
        return new List<Machine>();
      }
    }

    /// <summary>
    /// Gets the bom model of the bom component product.
    /// </summary>
    public BomModel? BomModelByBomComponentProduct
    {
      get
      {
        // A new BomModel wrapper is built on every read. It is null when there is no bom component
        // product.
        return BomByBomComponentProduct is not null ? new BomModel(BomByBomComponentProduct) : null;
      }
    }

    /// <summary>
    /// Gets the most recent bom of the product.
    /// </summary>
    public Bom? LastBom
    {
      get
      {
        // The newest bom by version date is chosen whatever its status. It is null when the
        // product has none.
        BomModel? lastBom = BomModel.GetBomsByTool(Entity.ProductId).OrderByDescending(x => x.Entity.VersionDate).FirstOrDefault();
        return lastBom?.Entity;
      }
    }

    /// <summary>
    /// The boms of the product in the in-studio status, newest first, without the most recent one.
    /// </summary>
    public List<BomModel>? PurchaseStereoLinkedBoms
    {
      get
      {
        using (ErpDatabaseContainer erpContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
        {
          // FirstOrDefault on an int projection gives 0 when no status has this description, never
          // null. So HasValue is always true, and a missing status filters on id 0.
          int? inStudioId = erpContext.BomStatus.Where(x => x.Description == "IN STUDIO IMPIANTI STAMPA").Select(x => x.Id).FirstOrDefault();
          if (inStudioId.HasValue)
          {
            // Statuses are ordered newest first, so Skip(1) drops the newest bom that has the
            // in-studio status. That is not always the same bom as LastBom, because LastBom
            // ignores status.
            List<BomModel>? lastBoms = BomModel.GetBomsByTool(Entity.ProductId).OrderByDescending(x => x.Entity.VersionDate).Where(x => x.BomStatusId == inStudioId.Value).Skip(1).ToList();
            return lastBoms;
          }
        }
        return null;
      }
    }

    /// <summary>
    /// Uses the product id to find the first recycling code that coincides with the
    /// recycling code id
    /// </summary>
    public RecyclingCode? RecyclingCode
    {
      get
      {
        using (ErpDatabaseContainer erpContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
        {
          return erpContext.Products.Where(x => x.Id == Entity.ProductId).Select(x => x.RecyclingCode).FirstOrDefault();
        }
      }
    }

    /// <summary>
    /// Gets the certification registration code.
    /// </summary>
    /// <value>The certification registration code.</value>
    public string CertificationRegistrationCode => AppSettings.GetValue("AdministrativeInformations.HeadquartersInformation.CertificationRegistrationCode");

    /// <summary>
    /// Gets the product supplier reference.
    /// </summary>
    /// <value>The product supplier reference.</value>
    public string ProductSupplierReference
    {
      get
      {
        using (ErpDatabaseContainer erpContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
        {
          // Only references that are not deleted, for this supplier and product, are considered.
          // If none is found, the result is an empty string, and the field is refreshed on every
          // read.
          _productSupplierReference = erpContext.ProductSupplierReferences.Where(x => x.SupplierId == Entity.PurchaseOrder.SupplierId && x.ProductId == Entity.ProductId && !x.IsDeleted)?.FirstOrDefault()?.Reference ?? string.Empty;
          return _productSupplierReference;
        }
      }
    }

    /// <summary>
    /// Gets the first customer delivery.
    /// </summary>
    /// <value>The first customer delivery.</value>
    public Delivery? FirstCustomerDelivery
    {
      get
      {
        if (!Entity.ProductionOrderRowId.IsNullOrZero())
        {
          using (ErpDatabaseContainer erpContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
          {
            // A null or zero ProductionOrderRowId skips the lookup, so the result is null.
            ProductionOrderRow? productionOrderRow = erpContext.ProductionOrderRows.Where(x => x.Id == Entity.ProductionOrderRowId!.Value).AsNoTracking().FirstOrDefault();
            if (productionOrderRow is not null)
            {
              // A sales order row is matched to the production order row by row number and by
              // parent id. The production order id is compared directly against SalesOrderId.
              SalesOrderRow? salesOrderRow = erpContext.SalesOrderRows.Where(x => !x.IsDeleted && x.RowNumber == productionOrderRow.RowNumber && x.SalesOrderId == productionOrderRow.ProductionOrderId).Include(nameof(SalesOrderRow.Deliveries) + "." + nameof(Delivery.DeliveryMode)).FirstOrDefault();

              if (salesOrderRow is not null)
              {
                // Only deliveries that are not deleted are considered. The earliest shipping date
                // wins, and a row with no such delivery gives null.
                return salesOrderRow.Deliveries.Where(x => !x.IsDeleted).OrderBy(x => x.ShippingDate).FirstOrDefault();
              }
            }
          }
        }
        return null;
      }
    }

    /// <summary>
    /// Gets the standardized delivery date.
    /// </summary>
    /// <value>A string.</value>
    public string StandardizedDeliveryDate
    {
      get
      {
        if (Entity.PurchaseOrder is not null && !((int?)Entity.PurchaseOrder.SupplierId).IsNullOrZero())
        {
          using (ErpDatabaseContainer erpContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
          {
            // The null-forgiving operator assumes the supplier exists. If the id matches no
            // supplier, reading DeliveryDateTypeId throws.
            Supplier supplier = erpContext.Suppliers.Where(x => x.Id == Entity.PurchaseOrder.SupplierId).AsNoTracking().FirstOrDefault()!;
            // The three type ids come from settings. A supplier whose type matches none of them
            // falls through to the plain dd/MM/yyyy date below.
            if (supplier.DeliveryDateTypeId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.SupplierDeliveryDateTypes:Day"))
            {
              return Entity.DeliveryDate?.ToString("dd/MM/yyyy");
            }
            else if (supplier.DeliveryDateTypeId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.SupplierDeliveryDateTypes:Week"))
            {
              // In week mode the text is the localized "week" label followed by the week number,
              // for example "<label> 23".
              return $"{App.Resources.GetByKey("ComboBoxes.SupplierDeliveryDateTypes.Items.Week")} {this.DeliveryWeek}";
            }
            else if (supplier.DeliveryDateTypeId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.SupplierDeliveryDateTypes:Month"))
            {
              // Month mode shows the month number only, with no year. For example, 5 March shows
              // as "<label> 3".
              return $"{App.Resources.GetByKey("ComboBoxes.SupplierDeliveryDateTypes.Items.Month")} {Entity.DeliveryDate?.Month}";
            }
          }
        }
        return Entity.DeliveryDate?.ToString("dd/MM/yyyy");
      }
    }

    /// <summary>
    /// Gets the arrivals inner viewmodel.
    /// </summary>
    /// <value>The arrivals inner editable list view model.</value>
    public ArrivalsInnerEditableListViewModel ArrivalsInnerEditableListViewModel
    {
      get
      {
        using (ErpDatabaseContainer erpContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
        {
          return new ArrivalsInnerEditableListViewModel(new System.Collections.ObjectModel.ObservableCollection<Arrival>(erpContext.Arrivals.Where(x => x.PurchaseOrderRowId == Entity.Id && !x.IsDeleted).ToList()), null, this);
        }
      }
    }

    /// <summary>
    /// Gets or sets the delivery date report.
    /// </summary>
    /// <value>The delivery date report.</value>
    public DateTime DeliveryDateReport
    {
      get
      {
        return Entity.DeliveryDate.GetValueOrDefault();
      }
      set
      {
        // The in-memory entity changes first. The comparison below reads it back through the
        // getter, so it compares the stored row against the new value.
        Entity.DeliveryDate = value;

        using (ErpDatabaseContainer erpContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
        {
          // First throws if the row is not yet saved, or if it was deleted, since no row has this
          // id.
          PurchaseOrderRow purchaseOrderRow = erpContext.PurchaseOrderRows.First(x => x.Id == Entity.Id);

          // The database is written only when the stored date differs. The change notification is
          // raised in every case.
          if(purchaseOrderRow.DeliveryDate != DeliveryDateReport)
          {
            purchaseOrderRow.DeliveryDate = DeliveryDateReport;
            erpContext.SaveChanges();
          }
        }
        NotifyPropertyChanged(nameof(DeliveryDateReport));
      }
    }

    /// <summary>
    /// Gets the delivery week.
    /// </summary>
    /// <value>An int.</value>
    public int DeliveryWeek
    {
      get
      {
        return Utility.GetWeekFromDatetime(Entity.DeliveryDate);
      }
    }

    /// <summary>
    /// Gets the full name.
    /// </summary>
    /// <value>The full name.</value>
    public string ArrivalsFullName
    {
      get
      {
        if (Entity.PurchaseOrder != null)
        {
          // Null and empty parts are dropped before joining. For example, document "PO12 " and row
          // 3 give "PO12.3", and a missing document number gives "3".
          string?[] components = [Entity.PurchaseOrder.DocumentNumber?.Trim(), Entity.RowNumber.ToString()?.Trim()];
          return string.Join(".", components.Where(component => component != null && component != ""));
        }
        return Entity.RowNumber.ToString();
      }
    }

    /// <summary>
    /// Gets the full name.
    /// </summary>
    /// <value>The full name.</value>
    public string FullName
    {
      get
      {
        // An id of 0 means there is no parent order yet, so only the row number is shown.
        if (Entity.PurchaseOrderId != 0)
        {
          if (Entity.PurchaseOrder == null)
          {
            using (ErpDatabaseContainer erpContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
              // A missing PurchaseOrder is loaded once without tracking and kept on the entity. If
              // no order has this id it stays null, and the next line throws.
              Entity.PurchaseOrder = erpContext.PurchaseOrders.Where(x => x.Id == Entity.PurchaseOrderId).AsNoTracking().FirstOrDefault();
            }
          }
          string?[] components = [Entity.PurchaseOrder!.DocumentNumber?.Trim(), Entity.RowNumber.ToString()?.Trim()];
          return string.Join(".", components.Where(component => component != null && component != ""));
        }
        return Entity.RowNumber.ToString();
      }
    }

    /// <summary>
    /// Returns a full name of the inherited product (with code)
    /// </summary>
    /// <value>A string.</value>
    public string ProductFullName
    {
      get
      {
        if (Entity.Product is not null)
        {
          // This assumes ProductGroup is loaded whenever Product is. A null group throws here.
          string?[] components = [Entity.Product.ProductGroup.Description?.Trim(), Entity.Product.Code?.Trim(), Entity.Product.Description1?.Trim()];
          return string.Join(" - ", components.Where(component => component != null && component != ""));
        }
        return "";
      }
    }

    /// <summary>
    /// Gets the To Deliver Quantity.
    /// </summary>
    /// <value>The To Deliver Quantity.</value>
    public decimal ToDeliverQuantity
    {
      get
      {
        // Over-delivery is clamped to zero. For example, a quantity of 10 with 12 delivered gives
        // 0, not -2.
        return Entity.MainQuantity - Delivered < decimal.Zero ? decimal.Zero : Entity.MainQuantity - this.Delivered;
      }
    }

    /// <summary>
    /// Gets the product code.
    /// </summary>
    /// <value>The product code.</value>
    public string ProductCode
    {
      get
      {
        return Entity.Product is not null ? Entity.Product.Code : "";
      }
    }

    /// <summary>
    /// Gets the report product code.
    /// </summary>
    /// <value>The report product code.</value>
    public string ReportProductCode => Quality is not null && BomByBomComponentProduct?.Code != null && !string.IsNullOrEmpty(BomByBomComponentProduct?.Code) ? BomByBomComponentProduct.Code : ProductCode;

    /// <summary>
    /// Determines the price conversion coefficient by retrieving its value from the app settings database.
    /// </summary>
    public int PriceConversion
    {
      get
      {
        int priceManagement = AppSettings.GetValue<int>("ManufacturingInformations.PriceManagement");

        // A setting of 0 falls back to 1. Every price shown is multiplied by this value, so a 0
        // would turn every price to zero.
        if (priceManagement == 0)
        {
          return 1;
        }

        return priceManagement;
      }
    }

    /// <summary>
    /// Gets the value per unit string with default localization formatting.
    /// </summary>
    /// <value>The value per unit string.</value>
    public string ValuePerUnitString
    {
      get
      {
        // Example: a value per unit of 0.015 with a conversion of 1000 shows as 15 at the
        // configured number of decimals.
        decimal valuePerUnit = Entity.ValuePerUnit.GetValueOrDefault() * PriceConversion;

        using (ErpDatabaseContainer erpContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
        {
          Product? entity = erpContext.Products.Include(x => x.ProductGroup).Where(x => x.Id == Entity.ProductId).AsNoTracking().FirstOrDefault();

          // The product is used only as an existence check. If the product is found, the
          // configured precision is used; otherwise two decimals are used.
          if (entity is not null)
          {
            return string.Format("{0:N" + DefaultParsedPriceDecimalsNumber.ToString() + "}", valuePerUnit);
          }
        }
        return string.Format("{0:N2}", valuePerUnit);
      }
    }

    /// <summary>
    /// Gets the invoice value per unit string with default localization formatting.
    /// </summary>
    /// <value>The invoice value per unit string.</value>
    public string InvoiceValuePerUnitString
    {
      get
      {
        decimal invoiceValuePerUnit = Entity.InvoiceValuePerUnit.GetValueOrDefault() * PriceConversion;

        using (ErpDatabaseContainer erpContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
        {
          Product? entity = erpContext.Products.Include(x => x.ProductGroup).Where(x => x.Id == Entity.ProductId).AsNoTracking().FirstOrDefault();

          if (entity is not null)
          {
            return string.Format("{0:N" + DefaultParsedPriceDecimalsNumber.ToString() + "}", invoiceValuePerUnit);
          }
        }
        return string.Format("{0:N2}", invoiceValuePerUnit);
      }
    }

    /// <summary>
    /// Gets the exchanged invoice value per unit string with formatting based on <see cref="ParsedPriceDecimalsNumber"/>.
    /// </summary>
    /// <value>The exchanged invoice value per unit string.</value>
    public string ExchangedInvoiceValuePerUnitString
    {
      get
      {
        // A null exchanged value counts as zero, so it shows as the currency symbol followed by 0.
        decimal exchangedInvoiceValuePerUnit = Entity.ExchangedInvoiceValuePerUnit.GetValueOrDefault() * PriceConversion;

        using (ErpDatabaseContainer erpContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
        {
          Product? entity = erpContext.Products.Include(x => x.ProductGroup).Where(x => x.Id == Entity.ProductId).AsNoTracking().FirstOrDefault();

          if (entity is not null)
          {
            return Currency.Symbol + " " + string.Format("{0:N" + ParsedPriceDecimalsNumber.ToString() + "}", exchangedInvoiceValuePerUnit);
          }
        }
        return Currency.Symbol + " " + string.Format("{0:N2}", exchangedInvoiceValuePerUnit);
      }
    }

    /// <summary>
    /// Gets the alternative value per unit with formatting based on <see cref="ParsedPriceDecimalsNumber"/>.
    /// </summary>
    public string AlternativeValuePerUnitString
    {
      get
      {
        decimal alternativeValuePerUnit = AlternativeValuePerUnit.GetValueOrDefault(decimal.Zero) * PriceConversion;

        using (ErpDatabaseContainer erpContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
        {
          Product? entity = erpContext.Products.Include(x => x.ProductGroup).Where(x => x.Id == Entity.ProductId).AsNoTracking().FirstOrDefault();

          if (entity is not null)
          {
            return string.Format("{0:N" + ParsedPriceDecimalsNumber.ToString() + "}", alternativeValuePerUnit);
          }
        }
        return string.Format("{0:N2}", alternativeValuePerUnit);
      }
    }

    /// <summary>
    /// Gets the discount string.
    /// </summary>
    /// <value>The discount string.</value>
    public string DiscountString
    {
      get
      {
        // Both discounts at zero show an empty string. Otherwise both are shown, for example
        // "10.00% + 5.00%".
        return (Entity.Discount1 == decimal.Zero && Entity.Discount2 == decimal.Zero) ? "" : string.Format("{0:N2}% + {1:N2}%", Entity.Discount1, Entity.Discount2);
      }
    }

    /// <summary>
    /// Gets the purchase order document date.
    /// </summary>
    /// <value>The purchase order document date.</value>
    public DateTime? PurchaseOrderDocumentDate
    {
      get
      {
        if (Entity.PurchaseOrder is not null)
        {
          return Entity.PurchaseOrder.DocumentDate;
        }
        return null;
      }
    }

    /// <summary>
    /// Gets or sets whether the row is checked.
    /// </summary>
    public bool IsChecked
    {
      get
      {
        return _isChecked;
      }
      set
      {
        _isChecked = value;
        NotifyPropertyChanged(nameof(IsChecked));
      }
    }

    public string? PurchaseOrderDocumentNumber
    {
      get
      {
        if (Entity.PurchaseOrder is not null)
        {
          return Entity.PurchaseOrder.DocumentNumber;
        }
        return null;
      }
    }

    /// <summary>
    /// Gets the username.
    /// </summary>
    /// <value>The username.</value>
    public string Username
    {
      get
      {
        // This assumes PurchaseOrder is loaded, because a null order throws here. A null or zero
        // user id gives an empty string.
        if (!Entity.PurchaseOrder.UserId.IsNullOrZero())
        {
          ERP.Database.Authentication.AuthenticationEntity? authentication = SessionHandler.GetAuthenticationEntity(Entity.PurchaseOrder.UserId);
          // When no session entity exists, the plain username from the authentication database is
          // used. If that user is missing too, the result is empty.
          if (authentication is null)
          {
            return DatabaseContextManager.GetAuthentication().Users.Where(x => x.Id == Entity.PurchaseOrder.UserId.Value).FirstOrDefault()?.Username ?? string.Empty;
          }
          else
          {
            return new AuthenticationEntityModel(authentication).PersonalInformationsString;
          }
        }
        return string.Empty;
      }
    }

    /// <summary>
    /// Gets the last bom model.
    /// </summary>
    /// <value>The last bom model.</value>
    public BomModel? LastBomModel
    {
      get
      {
        // Only a found bom is cached. While LastBom is null, every read repeats the lookup.
        if (_lastBomModel is null)
        {
          if (LastBom is not null)
          {
            using (ErpDatabaseContainer erpContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
              _lastBomModel = new BomModel(LastBom);
            }
          }
        }
        return _lastBomModel;
      }
    }

    /// <summary>
    /// Gets the tool model using the product id.
    /// </summary>
    /// <value>The tool model.</value>
    public ToolModel? ToolModel
    {
      get
      {
        using (ErpDatabaseContainer erpContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
        {
          // A ToolModel is always built, even when FirstOrDefault finds no tool and passes null to
          // the constructor.
          return new ToolModel(erpContext.Tools.Include("ToolMachines").Where(x => x.ProductId == Entity.ProductId && !x.IsDeleted).FirstOrDefault());
        }
      }
    }

    /// <summary>
    /// Gets the stereo definition model using the product id.
    /// </summary>
    /// <value>The stereo definition model.</value>
    public StereoDefinitionModel? StereoDefinitionModel
    {
      get
      {
        using (ErpDatabaseContainer erpContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
        {
          return new StereoDefinitionModel(erpContext.StereoDefinitions.Include("Cutter").Include("Quality").Include("StereoDefinitionComponents").Include("PreAssemblyTypeIdComboBoxItem").Where(x => x.ProductId == Entity.ProductId && !x.IsDeleted).FirstOrDefault());
        }
      }
    }

    /// <summary>
    /// Gets the stereotype inks.
    /// </summary>
    /// <value>The StereotypeInks.</value>
    public List<StereoDefinitionInk> StereoDefinitionInks
    {
      get
      {
        using (ErpDatabaseContainer erpContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
        {
          // This reads StereoDefinitionModel, which opens its own context and query. Each access
          // therefore runs two lookups.
          return erpContext.StereoDefinitionInks.Where(x => x.StereoDefinitionId == this.StereoDefinitionModel.Entity.Id && !x.IsDeleted).Include(nameof(StereoDefinitionInk.Product)).ToList();
        }
      }
    }

    /// <summary>
    /// Gets the machine code from a tool component with production production
    /// </summary>
    /// <value>The machine code.</value>
    public string MachineCodeFromTool
    {
      get
      {
        using (ErpDatabaseContainer erpContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
        {
          // The condition on ToolModel is evaluated when the query is built, and ToolModel runs
          // its own tool lookup.
          IQueryable<BomComponent>? toolsComponentsWithProductionProduction = erpContext.BomComponents.Include("BomRouting.BomRoutingMaterials").Where(x => x.BomRouting.BomRoutingMaterials.Any(y => y.ProductId == ToolModel.Entity.ProductId && !y.IsDeleted));
          // A LINQ Where never returns null, so only the LastBomModel check can lead to the empty
          // result.
          if (toolsComponentsWithProductionProduction is not null && LastBomModel is not null)
          {
            // The first machine code among the components of the newest bom that use the tool's
            // product. It is null when none match.
            return toolsComponentsWithProductionProduction.Include(nameof(BomComponent.BomRouting) + "." + nameof(BomRouting.Machine)).Where(x => x.BomId == LastBomModel.Entity.Id && !x.IsDeleted).Select(x => x.BomRouting.Machine.Code).FirstOrDefault();
          }

          return string.Empty;
        }
      }
    }
  }
}
