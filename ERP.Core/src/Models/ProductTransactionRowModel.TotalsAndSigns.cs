/*
 * Adds to the transaction row model the text references to linked delivery, production and
 * purchase rows, square-metre and added-value totals, stock sign rules, lists of pallets still to
 * be printed, and the production order sheet sync. Reference and description getters read through
 * the shared App.DatabaseContext and store any navigation they load back on the entity, while the
 * square-metre, price, transaction and pallet members open a short-lived context for each read.
 * The sign methods decide from the transaction type's treatment, the deposits and negative
 * transformation quantities whether a row adds to or removes from stock. WriteOrderSheets instead
 * works in the caller's context and saves it.
 */
using ERP.Database;
using ERP.Domain;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Validation;
using System.Linq;
using System.Windows;
using ERP.Domain.Utilities;
using ERP.Domain.Utilities.MathExtensions;
using ComboBoxItems = ERP.Domain.ComboBoxItems;

namespace ERP.Core.Models
{
  public partial class ProductTransactionRowModel : BaseModel<ProductTransactionRow, IGenericTable<ITableField>>
	{
    public string SalesOrderRowReference
    {
      get
      {
        if (!Entity.DeliveryId.IsNullOrZero())
        {
          // A missing Delivery is loaded and kept on the entity so later reads skip the query;
          // First throws if no delivery has the stored id.
          if (Entity.Delivery == null)
          {
            Entity.Delivery = App.DatabaseContext.Deliveries.First(x => x.Id == Entity.DeliveryId);
          }

          var deliveryModel = new DeliveryModel(Entity.Delivery);
          return deliveryModel.SalesOrderRowModel.FullName;
        }

        return string.Empty;
      }
    }

    public string ProductionOrderRowReference
    {
      get
      {
        if (Entity.ProductionOrderRowId != null && Entity.ProductionOrderRowId != 0)
        {
          if (Entity.ProductionOrderRow == null)
          {
            Entity.ProductionOrderRow = App.DatabaseContext.ProductionOrderRows.First(x => x.Id == Entity.ProductionOrderRowId);
          }

          var productionOrderRowModel = new ProductionOrderRowModel(Entity.ProductionOrderRow);
          // A FullName of "0" counts as no reference and falls through to the empty string, as in
          // the purchase row reference below.
          if (productionOrderRowModel.FullName != "0")
          {
            return productionOrderRowModel.FullName;
          }
        }

        return "";
      }
    }

    public string PurchaseOrderRowModelReference
    {
      get
      {
        if (Entity.PurchaseOrderRowId != null && Entity.PurchaseOrderRowId != 0)
        {
          if (Entity.PurchaseOrderRow == null)
          {
            Entity.PurchaseOrderRow = App.DatabaseContext.PurchaseOrderRows.First(x => x.Id == Entity.PurchaseOrderRowId);
          }

          var purchaseOrderRowModel = new PurchaseOrderRowModel(Entity.PurchaseOrderRow);
          if (purchaseOrderRowModel.FullName != "0")
          {
            return purchaseOrderRowModel.FullName;
          }
        }

        return "";
      }
    }

    public string TransformationModeName
    {
      // First throws when no ComboBoxItem matches TransformationModeId; the item's resource key is
      // then turned into display text.
      get => App.Resources.GetByKey(App.DatabaseContext.ComboBoxItems.Where(x => x.Id == TransformationModeId).First().NameResourceKey);
    }

    public string DepositLocationDescription
    {
      get
      {
        try
        {
          // An unset location is taken from the first pallet (a null location becomes 0) and
          // written back to DepositLocationId, so this getter changes model state.
          if (DepositLocationId == 0)          
          {
            DepositLocationId = Entity.ProductTransactionRowPallets.First().Pallet.DepositLocationId.GetValueOrDefault();
          }

          return App.Resources.GetByKey(App.DatabaseContext.DepositLocations.Where(x => x.Id == DepositLocationId).First().Description);
        }
        catch (Exception)
        {
        }

        return "";
      }
    }

    public bool IsStockLoading
    {
      get => _isStockLoading;
      set
      {
        _isStockLoading = value;
        NotifyPropertyChanged(nameof(IsStockLoading));
      }
    }

    /// <summary>
    /// Calcula M2 por unidad.
    /// </summary>
    public decimal UnitMQ => BomModel.GetM2UnitFromProduct(Entity.ProductId);

    /// <summary>
    /// Valor Añadido Total
    /// </summary>
    public decimal TotalAmountVA
    {
      get
      {
        // Needs the delivery navigation loaded; for a row without a delivery or sales order row
        // the value is zero.
        if (Entity.Delivery != null && SalesOrderRowModel != null)
        {
          if (Entity.MainMeasureUnit.Description == "MQ")
          {
            return Math.Round(SalesOrderRowModel.AmountVAMQ * Entity.MainQuantity, 4);
          }

          // For units other than MQ the per-square-metre value is scaled by square metres per
          // unit: AmountVAMQ 2, UnitMQ 0.5 and 10 pieces give 10.
          return Math.Round(SalesOrderRowModel.AmountVAMQ * this.UnitMQ * Entity.MainQuantity, 4);
        }

        return decimal.Zero;
      }
    }
    /// <summary>
    /// Valor Añadido/Pieza
    /// </summary>
    public decimal AmountVAPerPiece
    {
      get
      {
        var totalMQ = this.TotalMQ;
        if (this.TotalAmountVA != decimal.Zero && totalMQ != decimal.Zero)
        {
          // TotalMQ can be zero while TotalAmountVA is not, and then zero is returned.
          return Math.Round(this.TotalAmountVA / totalMQ, 4);
        }

        return decimal.Zero;
      }
    }

    /// <summary>
    /// MQ Total
    /// </summary>
    public decimal TotalMQ
    {
      get
      {
        // Lazy loading is off, so Product and MeasureUnit are queried directly and their
        // navigations stay empty.
        using var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString)
        {
          Configuration =
          {
            LazyLoadingEnabled = false
          }
        };

        var product = dbContext.Products.Where(x => x.Id == this.Entity.ProductId).FirstOrDefault();
        if (product is not null)
        {
          var measureUnit = dbContext.MeasureUnits.Where(x => x.Id == Entity.InvoiceMeasureUnitId).FirstOrDefault();
          if (measureUnit is not null)
          {
            // Unlike TotalAmountVA, this compares the invoice unit's Code, not the main unit's
            // Description; MQ and M2 both count as square metres, and a null InvoiceQuantity gives
            // 0.
            if (measureUnit.Code == "MQ" || measureUnit.Code == "M2")
            {
              return Entity.InvoiceQuantity ?? decimal.Zero;
            }

            // UnitMQ runs its BOM lookup on each access; with 0.5 m2 per unit and MainQuantity 10
            // this returns 5, and a non-positive UnitMQ falls through to 0.
            if (this.UnitMQ > decimal.Zero)
            {
              return this.UnitMQ * this.Entity.MainQuantity;
            }
          }
        }

        return 0;
      }
    }

    /// <summary>
    /// Same rule as TotalMQ but on entities the caller has already loaded and in the caller's
    /// context, and without the check for a positive unit value.
    /// </summary>
    public static decimal GetTotalMQ(ProductTransactionRow productTransactionRow, Product product, MeasureUnit measureUnit, ErpDatabaseContainer dbContext)
    {
      if (product is null || measureUnit is null)
      {
        return decimal.Zero;
      }

      if (measureUnit.Code == "MQ" || measureUnit.Code == "M2")
      {
        return productTransactionRow.InvoiceQuantity ?? 0;
      }

      return BomModel.GetM2UnitFromProduct(productTransactionRow.ProductId, dbContext) * productTransactionRow.MainQuantity;
    }

    // Price per MQ
    public decimal PriceMQ
    {
      get
      {
        using var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString)
        {
          Configuration =
          {
            LazyLoadingEnabled = false
          }
        };
        var product = dbContext.Products.Where(x => x.Id == this.Entity.ProductId).FirstOrDefault();
        if (product is not null)
        {
          var measureUnit = dbContext.MeasureUnits.Where(x => x.Id == Entity.InvoiceMeasureUnitId).FirstOrDefault();
          if (measureUnit is not null)
          {
            // Only the MQ code is taken as a price per square metre here; an M2 invoice unit goes
            // through the division below.
            if (measureUnit.Code == "MQ")
            {
              // For an MQ invoice unit the value per unit is already a price per square metre.
              return Entity.InvoiceValuePerUnit.GetValueOrDefault();
            }

            if (this.UnitMQ > decimal.Zero)
            {
              // The invoice quantity cancels out, leaving the value per unit divided by square
              // metres per unit: 12 per piece at 0.5 m2 per piece gives 24 per m2.
              var priceMq = Entity.InvoiceValuePerUnit.GetValueOrDefault() / this.UnitMQ;
              return priceMq;
            }
          }
        }

        return decimal.Zero;
      }
    }

    public bool IsSignPositive()
    {
      // A row is positive unless its transaction type has the outbound treatment, or it is
      // transformation-treated with a negative main quantity; ProductTransaction and its
      // TransactionType must be loaded.
      if (Entity.ProductTransaction.TransactionType.TreatmentId != this._outboundId && !(this.IsTransformationTreated && Entity.MainQuantity < decimal.Zero))
      {
        return true;
      }

      return false;
    }

    public bool IsSubcontractorSignPositive()
    {
      // Subcontractor load and unload treatments fix the sign outright; any other subcontractor
      // treatment uses the same rule as IsSignPositive().
      if (Entity.ProductTransaction.TransactionType.SubcontractorTreatmentId == this._subcontractorLoadId) return true;
      if (Entity.ProductTransaction.TransactionType.SubcontractorTreatmentId == this._subcontractorUnloadId) return false;

      if (Entity.ProductTransaction.TransactionType.TreatmentId != this._outboundId && !(this.IsTransformationTreated && Entity.MainQuantity < decimal.Zero))
      {
        return true;
      }

      return false;
    }

    public bool IsSignPositive(int depositTypeId, int? depositId)
    {
      if (!depositId.HasValue)
      {
        // Without a deposit id the check goes by deposit type: negative for a negative
        // transformation row, for outbound without a holder deposit or moving from a holder of
        // another type into a deposit of this type, and for inbound from a holder of this type
        // into a deposit of another type.
        if (this.IsTransformationTreated && Entity.MainQuantity < decimal.Zero || Entity.ProductTransaction.TransactionType.TreatmentId == this._outboundId && (Entity.ProductTransaction.HolderDeposit == null || Entity.ProductTransaction.HolderDeposit != null && Entity.ProductTransaction.HolderDeposit.DepositTypeId != depositTypeId && Entity.ProductTransaction.Deposit.DepositTypeId == depositTypeId) || Entity.ProductTransaction.TransactionType.TreatmentId == this._inboundId && Entity.ProductTransaction.HolderDeposit != null && Entity.ProductTransaction.HolderDeposit.DepositTypeId == depositTypeId && Entity.ProductTransaction.Deposit.DepositTypeId != depositTypeId)
        {
          return false;
        }

        return true;
      }

      // With a deposit id: negative for a negative transformation row, for outbound without a
      // holder or whose target deposit is this one, and for inbound whose holder deposit is this
      // one.
      if (this.IsTransformationTreated && Entity.MainQuantity < decimal.Zero
          || Entity.ProductTransaction.TransactionType.TreatmentId == this._outboundId && (Entity.ProductTransaction.HolderDeposit == null || Entity.ProductTransaction.HolderDeposit != null && Entity.ProductTransaction.DepositId == depositId)
          || Entity.ProductTransaction.TransactionType.TreatmentId == this._inboundId && Entity.ProductTransaction.HolderDeposit != null && Entity.ProductTransaction.HolderDepositId == depositId)
      {
        return false;
      }

      return true;
    }

    public decimal SignedValue(decimal mainQuantity)
    {
      // The sign comes only from IsStockLoading, not from the sign of the input: with loading off
      // both 5 and -5 become -5, with loading on both become 5.
      if (!this.IsStockLoading)
      {
        return Math.Abs(mainQuantity) * decimal.MinusOne;
      }

      return Math.Abs(mainQuantity);
    }

    public ProductTransaction GetProductTransaction(ProductTransactionRow productTransactionRow)
    {
      if (productTransactionRow.ProductTransactionId != 0)
      {
        // The transaction is read without tracking from a context disposed on return; First throws
        // if the id no longer exists, and an id of 0 gives null.
        using var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);

        return dbContext.ProductTransactions
        .AsNoTracking().First(x => x.Id == productTransactionRow.ProductTransactionId);
      }

      return null;
    }

    public TransactionType GetTransactionType(ProductTransactionRow productTransactionRow)
    {
      if (productTransactionRow.ProductTransactionId != 0)
      {
        using var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);

        // Include loads the transaction type in the same query, since the context is already
        // disposed by the time the caller reads it.
        return dbContext.ProductTransactions
        .Include(x => x.TransactionType)
        .AsNoTracking()
        .First(x => x.Id == productTransactionRow.ProductTransactionId)
        .TransactionType;
      }

      return null;
    }

    public int TotalPallets
    {
      get => _totalPallets;
      set
      {
        _totalPallets = value;
        NotifyPropertyChanged(nameof(TotalPallets));
      }
    }

    public int PalletIndex
    {
      get => _palletIndex;
      set
      {
        _palletIndex = value;
        NotifyPropertyChanged(nameof(PalletIndex));
      }
    }

    public IEnumerable<ProductTransactionRowPalletModel> NewPallets
    {
      get
      {
        using var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);

        // Only pallets created by this row that are neither printed nor downloaded are picked; the
        // query is typed as IEnumerable, so each later LINQ step enumerates it again in memory.
        IEnumerable<Pallet> pallets = dbContext.Pallets
          .Include("InboundProductTransactionRow")
          .Include("InboundProductTransactionRow.Product")
          .Include("InboundProductTransactionRow.ProductTransaction")
          .Include("FatherPallet")
          .Include("FatherPallet.ChildrenPallets")
          .Where(x => x.InboundProductTransactionRowId == Entity.Id && !x.HasBeenPrinted && !x.HasBeenDownloaded);

        // For transfers, a pallet with a father is replaced by all of that father's children as
        // loaded through the Include, without the printed and downloaded filter.
        var fatherPallets = pallets.Where(pallet => (IsTransfer && pallet.FatherPallet is not null))
          .SelectMany(pallet => pallet.FatherPallet.ChildrenPallets);

        // The tracked context returns the same instances on each enumeration, so Except and Union
        // here match pallets by reference and Union drops duplicates.
        var onlyNormalPallets = pallets.Except(pallets.Where(pallet => (IsTransfer && pallet.FatherPallet is not null)));

        var finalPallets = fatherPallets.Union(onlyNormalPallets);

        // ToList runs the query before the context is disposed; the Select after it is deferred,
        // so the lookup of the inbound transaction id runs each time the caller enumerates.
        return finalPallets.ToList().Select(pallet => new ProductTransactionRowPalletModel(new ProductTransactionRowPallet
        {
          Pallet = pallet,
          PalletId = pallet.Id,
          ProductTransactionRowId = PalletModel.GetInboundProductTransactionId(pallet.Id)
        }));
      }
    }

    /// <summary>
    /// Escribir hoja de órdenes de fabricación.
    /// </summary>
    public static void WriteOrderSheets(ProductTransactionRow productTransactionRow, ErpDatabaseContainer dbContext)
    {
      // Only rows tied to a production order, not suspended and with no ExternalEventId write
      // sheets; a closed production order writes nothing.
      if (!productTransactionRow.ProductionOrderRowId.IsNullOrZero() && !productTransactionRow.IsSuspended && productTransactionRow.ExternalEventId is null)
      {
        var productionOrderRow = dbContext.ProductionOrderRows.Where(x => x.Id == productTransactionRow.ProductionOrderRowId).Include(t => t.Product).AsNoTracking().First();
        if (productionOrderRow.IsClosed)
        {
          return;
        }

        var finiteProduct = productionOrderRow.Product;

        var product = dbContext.Products.Where(x => x.Id == productTransactionRow.ProductId).AsNoTracking().First();

        // The BOM is that of the production order's finished product, not of the row's product;
        // with no live BOM nothing is written.
        var boMdb = dbContext.Boms.Where(x => x.ProductId == finiteProduct.Id && !x.IsDeleted)
          .Include(x => x.BomComponents.Select(y => y.BomRouting))
          .AsNoTracking().FirstOrDefault();

        if (boMdb is not null)
        {
          var corrugatedSheetTypeId = ComboBoxItems.ProductGroupProductTypes.CorrugatedSheet;
          var list = dbContext.ProductGroups.Where(x => x.Material.ProductTypeId == corrugatedSheetTypeId && !x.IsDeleted)
            .Select(x => x.Id)
            .ToList();


          // Collects the input product groups of the BOM's live routed components, to compare with
          // the row product's group.
          var productGroupIdsIn = boMdb.BomComponents.Where(x => !x.IsDeleted && x.BomRoutingId is not null).Select(x => x.BomRouting.ProductGroupIdIn).Distinct().ToList();

          // Aceptar cabeceras o en entrada o en salida de chapa
          if (list.Contains(product.ProductGroupId) || productGroupIdsIn.Contains(product.ProductGroupId)
          || (DRUtils.IsOrderSheetManagingFinishedGood && product.Id == boMdb.ProductId))
          {
            // Escribir hoja de órdenes de fabricación
            SyncDataLog.Write(dbContext, DrDataTransferClass.OrderSheetsMES, productTransactionRow.Id);
            //Escribir folder MES
            SyncDataLog.Write(dbContext, DrDataTransferClass.MESFolder, (int)productTransactionRow.ProductionOrderRowId);


            // Guardar en db
            dbContext.SaveChanges();
          }
        }
      }
    }
  }
}
