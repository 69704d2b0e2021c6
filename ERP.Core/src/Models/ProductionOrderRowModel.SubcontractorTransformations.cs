/*
 * Subcontractor logic for a production order row: the load and unload transaction rows, the in/out
 * ratio between them, the purchase order row behind the job, its waste, and the transformation
 * documents that link them. AllSubcontractorModels merges and sorts the load and unload rows.
 * SubcontractorRequirementNumberOut supplies the divisor that GenerateSubcontractorTransformations
 * uses to scale load quantities against unload quantities. The generator creates one numbered
 * document per unload row and links the original rows to the new ones. Each property that reads
 * the database opens and disposes its own ErpDatabaseContainer on the selected connection string.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using ERP.Core.ViewModels;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Utilities.MathExtensions;

namespace ERP.Core.Models
{
  public partial class ProductionOrderRowModel : BaseModel<ProductionOrderRow, IGenericTable<ITableField>>
  {
    /// <summary>
    /// Cached in _allSubcontractorModels on first read. Assigning null through the setter makes the
    /// next read rebuild the list, and the setter raises the change notification either way.
    /// </summary>
    public List<ProductTransactionRowModel> AllSubcontractorModels
    {
      get
      {
        if (_allSubcontractorModels == null)
        {
          // Union drops duplicate models, then the rows are ordered by document date. Two rows
          // dated the same day put the higher SubcontractorTreatmentId first, and if that also
          // ties, the larger MainQuantity first, so 50 comes before 20.
          var test = SubcontractorLoadModels.Union(SubcontractorUnloadModels).OrderBy(x => x.Entity.ProductTransaction.DocumentDate).ThenByDescending(x => x.Entity.ProductTransaction.TransactionType.SubcontractorTreatmentId).ThenByDescending(x => x.Entity.MainQuantity).ToList();
          _allSubcontractorModels = test;
        }

        return _allSubcontractorModels;
      }
      set
      {
        _allSubcontractorModels = value;
        NotifyPropertyChanged(nameof(AllSubcontractorModels));
      }
    }

    /// <summary>
    /// Tries sources in order: the requirement on the first unload row's purchase order row, then a
    /// live requirement with a subcontractor work for this production order row, then the NumberOut
    /// of the production routing that matches a BOM component of the unload product. If none of
    /// these applies, it falls back to 1.
    /// </summary>
    public int SubcontractorRequirementNumberOut
    {
      get
      {
        if (FirstSubcontractorUnloadModel != null)
        {
          using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
          {
            // This first check goes through the entity's navigation properties rather than the
            // context opened above.
            PurchaseOrderRow purchaseOrderRow = FirstSubcontractorUnloadModel.Entity.PurchaseOrderRow;
            if (purchaseOrderRow != null && (!purchaseOrderRow.RequirementId.IsNullOrZero() && !purchaseOrderRow.Requirement.NumberOut.IsNullOrZero()))
            {
              return (int)purchaseOrderRow.Requirement.NumberOut;
            }
            // AsNoTracking keeps this read-only lookup out of the context's change tracker.
            Requirement requirement = context.Requirements.Where(x => !x.IsDeleted && x.ProductionOrderRowId == Entity.Id && x.SubcontractorWorkId != null).AsNoTracking().FirstOrDefault();
            if (requirement != null && !requirement.NumberOut.IsNullOrZero())
            {
              return (int)requirement.NumberOut;
            }
            // FirstOrDefault with no ordering, so when several BOM components use this product,
            // the database decides which routing sequence is used.
            BomComponent bomComponent = context.BomComponents.Include(x => x.BomRouting)
              .Where(x => !x.IsDeleted && x.BomRoutingId != null && x.ProductId == FirstSubcontractorUnloadModel.Entity.ProductId).FirstOrDefault();
            if (bomComponent != null)
            {
              // The routing is matched by sequence number within the production order row of the
              // first unload row.
              ProductionOrderRowRouting productionOrderRowRouting = context.ProductionOrderRowRoutings.Where(x => !x.IsDeleted && x.Sequence == bomComponent.BomRouting.Sequence && x.ProductionOrderRowId == FirstSubcontractorUnloadModel.Entity.ProductionOrderRowId).FirstOrDefault();
              // A matching BOM component with no routing at that sequence also gives 1.
              return (int)(productionOrderRowRouting?.NumberOut ?? 1);
            }

          }
        }

        // With no unload row, the ratio divisor stays 1, which leaves quantities unscaled on that
        // side.
        return 1;
      }
    }

    /// <summary>
    /// For each unload row to link, saves a new transformation document with two rows. The first is
    /// a negative copy of the first load row, scaled by in/out. The second is a positive copy of
    /// the unload row. Each original unload row is then linked to its copy. Optional waste goes on
    /// a third row of the last document. The method returns false early when no counter exists or a
    /// save writes nothing, and documents saved in earlier iterations stay.
    /// </summary>
    public static bool GenerateSubcontractorTransformations(
      ProductionOrderRowModel productionOrderRowModel,
      ObservableCollection<WasteQuantityModel> wasteQuantityModels = null)
    {
      bool Result;
      using (ErpDatabaseContainer context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
      {
        // Works on the ToLink lists, not on AllSubcontractorModels.
        List<ProductTransactionRowModel> subcontractorLoadModels = productionOrderRowModel.SubcontractorLoadModelsToLink;
        List<ProductTransactionRowModel> subcontractorUnloadModels = productionOrderRowModel.SubcontractorUnloadModelsToLink;
        ProductTransactionRowModel firstSubcontractorUnloadModel = subcontractorUnloadModels.FirstOrDefault();
        // The supplier of the first unload row's transaction supplies the supplier and deposit for
        // every new document.
        Supplier internalSupplier = context.Suppliers.Where(x => x.Id == firstSubcontractorUnloadModel.Entity.ProductTransaction.SupplierId).FirstOrDefault();
        int idRequirementIn = productionOrderRowModel.SubcontractorRequirementNumberIn;
        int idRequirementOut = productionOrderRowModel.SubcontractorRequirementNumberOut;
        int idProductTransactionStatePrinted = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductTransactionStates:Printed");
        int transformationId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeTreatments:Transformation");
        int subContractorProductionId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeSubcontractorTreatments:SubContractorProduction");
        // First throws if no live transaction type has both the subcontractor-production and
        // transformation treatments.
        int idTransactionType = context.TransactionTypes.Where(x => x.SubcontractorTreatmentId == subContractorProductionId && x.TreatmentId == transformationId && !x.IsDeleted).First().Id;
        int idTable = context.Tables.Where(x => x.Name == "ProductTransactions").First().Id;
        int idTableField = context.TableFields.Where(x => x.Name == "TransactionTypeId" && x.TableId == idTable).Select(x => x.Id).First();
        // The counter is looked up for the ProductTransactions table and its TransactionTypeId
        // field, keyed by the transaction type id as text.
        CounterModel counter = CountersViewModel.GetCounter(idTable, idTableField, idTransactionType.ToString(), context, null);
        ProductTransactionRowModel firstSubcontractorLoadModel = subcontractorLoadModels.FirstOrDefault();
        // Read without tracking and given Id 0, so that when it is added to the context it is
        // inserted as a new row.
        ProductTransactionRow firstSubcontractorLoadProductTransactionRow = context.ProductTransactionRows.Where(x => x.Id == firstSubcontractorLoadModel.Entity.Id).AsNoTracking().FirstOrDefault();
        firstSubcontractorLoadProductTransactionRow.Id = 0;
        int result = 0;
        int rowNumber = 0;
        ProductTransactionModel productTransactionModel = null;
        ProductTransactionRowModel lastLoadRowModel = null;
        using (List<ProductTransactionRowModel>.Enumerator enumerator = subcontractorUnloadModels.GetEnumerator())
        {
          while (enumerator.MoveNext())
          {
            ProductTransactionRowModel subcontractorUnloadModel = enumerator.Current;
            // Row numbering restarts per document: the load row is 1 and the unload row is 2.
            rowNumber = 0;
            // Same detached-copy approach as the load row, applied to this unload row.
            ProductTransactionRow subcontractorUnloadNDProductTransactionRow = context.ProductTransactionRows.Where(x => x.Id == subcontractorUnloadModel.Entity.Id).AsNoTracking().FirstOrDefault();
            subcontractorUnloadNDProductTransactionRow.Id = 0;
            ProductTransaction productTransaction = new ProductTransaction()
            {
              TransactionTypeId = idTransactionType,
              DocumentDate = subcontractorUnloadModel.Entity.ProductTransaction.DocumentDate,
              StateId = idProductTransactionStatePrinted,
              DepositId = internalSupplier.DepositId.GetValueOrDefault(),
              SupplierId = internalSupplier.Id
            };
            // The model is disposed at the end of each pass. The variable still refers to the last
            // document afterwards, and the waste row is attached to that document.
            using (productTransactionModel = new ProductTransactionModel(productTransaction))
            {
              CounterModel transactionCounter = productTransactionModel.GetCounterModel(counter, context);

              int idTransactionTypeCounter;
              if (transactionCounter != null)
              {
                // Takes the next free document code and records which counter issued it.
                productTransactionModel.Entity.DocumentNumber = transactionCounter.GetNextAvailableCodeAndId(out idTransactionTypeCounter, null);
                productTransactionModel.Entity.DocumentNumberCounterId = (int)idTransactionTypeCounter;
              }
              else
              {
                // Nothing is added for this document, but earlier documents are already saved.
                return false;
              }
              context.ProductTransactions.Add(productTransactionModel.Entity);
              rowNumber++;
              ProductTransactionRowModel loadRowModel = new ProductTransactionRowModel(firstSubcontractorLoadProductTransactionRow);
              loadRowModel.Entity.ProductTransactionId = productTransactionModel.Entity.Id;
              loadRowModel.Entity.RowNumber = rowNumber;
              loadRowModel.Entity.PurchaseOrderRowId = null;
              loadRowModel.Entity.IsClosed = false;
              // Load quantity is unload quantity / out * in, rounded up, then negated. For
              // example, 10 / 4 * 3 = 7.5, which rounds up to 8 and gives -8.
              loadRowModel.Entity.MainQuantity = Math.Ceiling((decimal)(subcontractorUnloadNDProductTransactionRow.MainQuantity / idRequirementOut * idRequirementIn)) * decimal.MinusOne;
              loadRowModel.Entity.AlternativeQuantity = Math.Ceiling((decimal)(subcontractorUnloadNDProductTransactionRow.AlternativeQuantity / idRequirementOut * idRequirementIn)) * decimal.MinusOne;
              // InvoiceQuantity must have a value here, because .Value throws on null.
              loadRowModel.Entity.InvoiceQuantity = new decimal?(System.Math.Ceiling(subcontractorUnloadNDProductTransactionRow.InvoiceQuantity.Value / idRequirementOut * idRequirementIn) * decimal.MinusOne);
              // The copies carry no price or discount, and ValuePerUnitDiscount is left null.
              loadRowModel.Entity.ValuePerUnit = new decimal?(0m);
              loadRowModel.Entity.InvoiceValuePerUnit = new decimal?(0m);
              loadRowModel.Entity.UdcNumber = (short)0;
              loadRowModel.Entity.Discount1 = new decimal?(0m);
              loadRowModel.Entity.Discount2 = new decimal?(0m);
              loadRowModel.Entity.ValuePerUnitDiscount = new decimal?();
              loadRowModel.Entity.CreationDate = new System.DateTime?(System.DateTime.Now);
              context.ProductTransactionRows.Add(loadRowModel.Entity);
              rowNumber++;
              ProductTransactionRowModel unloadRowModel = new ProductTransactionRowModel(subcontractorUnloadNDProductTransactionRow);
              unloadRowModel.Entity.ProductTransactionId = productTransactionModel.Entity.Id;
              unloadRowModel.Entity.RowNumber = rowNumber;
              unloadRowModel.Entity.PurchaseOrderRowId = null;
              unloadRowModel.Entity.IsClosed = false;
              // The unload copy keeps the original quantities with their sign unchanged.
              unloadRowModel.Entity.MainQuantity = subcontractorUnloadNDProductTransactionRow.MainQuantity;
              unloadRowModel.Entity.AlternativeQuantity = subcontractorUnloadNDProductTransactionRow.AlternativeQuantity;
              unloadRowModel.Entity.InvoiceQuantity = subcontractorUnloadNDProductTransactionRow.InvoiceQuantity;
              unloadRowModel.Entity.ValuePerUnit = new decimal?(0m);
              unloadRowModel.Entity.InvoiceValuePerUnit = new decimal?(0m);
              unloadRowModel.Entity.UdcNumber = (short)0;
              unloadRowModel.Entity.Discount1 = new decimal?(0m);
              unloadRowModel.Entity.Discount2 = new decimal?(0m);
              unloadRowModel.Entity.ValuePerUnitDiscount = new decimal?();
              unloadRowModel.Entity.CreationDate = new System.DateTime?(System.DateTime.Now);
              context.ProductTransactionRows.Add(unloadRowModel.Entity);
              // The method returns false if SaveChanges reports no affected entry.
              // That ends the whole method early, and documents already saved in
              // earlier iterations stay in the database.
              result = context.SaveChanges();
              if (result < 1)
              {
                return false;
              }
              // Tracked read of the original unload row. Its new link target only has an Id after
              // the SaveChanges above.
              ProductTransactionRow unloadProductTransactionRow = context.ProductTransactionRows.Where(x => x.Id == subcontractorUnloadModel.Entity.Id).FirstOrDefault();
              unloadProductTransactionRow.LinkedProductTransactionRowId = unloadRowModel.Entity.Id;
              context.SaveChanges();
              // Remembered so that, when no waste is given, the original load rows can point at
              // the last document's load row.
              lastLoadRowModel = loadRowModel;
            }
          }
        }
        if (wasteQuantityModels != null)
        {
          // rowNumber still holds the last document's count, so the waste row becomes row 3 of
          // that document.
          ++rowNumber;
          // The total waste is negated: wastes of 2 and 1.5 give -4.5 for main, alternative and
          // invoice quantity alike.
          decimal totalWasteQuantity = wasteQuantityModels.Sum(x => x.Entity.Quantity) * decimal.MinusOne;
          ProductTransactionRowModel wasteRowModel = new ProductTransactionRowModel(firstSubcontractorLoadProductTransactionRow);
          wasteRowModel.Entity.ProductTransactionId = productTransactionModel.Entity.Id;
          wasteRowModel.Entity.RowNumber = rowNumber;
          wasteRowModel.Entity.PurchaseOrderRowId = null;
          wasteRowModel.Entity.IsClosed = false;
          wasteRowModel.Entity.MainQuantity = totalWasteQuantity;
          wasteRowModel.Entity.AlternativeQuantity = totalWasteQuantity;
          wasteRowModel.Entity.InvoiceQuantity = new decimal?(totalWasteQuantity);
          wasteRowModel.Entity.ValuePerUnit = new decimal?(0m);
          wasteRowModel.Entity.InvoiceValuePerUnit = new decimal?(0m);
          wasteRowModel.Entity.UdcNumber = (short)0;
          wasteRowModel.Entity.Discount1 = new decimal?(0m);
          wasteRowModel.Entity.Discount2 = new decimal?(0m);
          wasteRowModel.Entity.ValuePerUnitDiscount = new decimal?();
          wasteRowModel.Entity.CreationDate = new System.DateTime?(System.DateTime.Now);
          context.ProductTransactionRows.Add(wasteRowModel.Entity);
          result = context.SaveChanges();
          // Exactly one written entry is expected, namely the waste row.
          if (result != 1)
          {
            return false;
          }
          // Each waste entry is tied to the new waste row. These entries are written by the final
          // SaveChanges.
          foreach (WasteQuantityModel wasteQuantityModel in wasteQuantityModels)
          {
            wasteQuantityModel.Entity.ProductTransactionRowId = wasteRowModel.Entity.Id;
            context.WasteQuantities.Add(wasteQuantityModel.Entity);
          }
          // Every original load row is linked to the waste row.
          foreach (ProductTransactionRowModel subcontractorLoadModel in subcontractorLoadModels)
          {
            ProductTransactionRow productTransactionRow = context.ProductTransactionRows.Where(x => x.Id == subcontractorLoadModel.Entity.Id).FirstOrDefault();
            productTransactionRow.LinkedProductTransactionRowId = wasteRowModel.Entity.Id;
          }
        }
        else if (subcontractorUnloadModels.Any(x => x.Entity.IsClosed))
        {
          foreach (ProductTransactionRowModel subcontractorLoadModel in subcontractorLoadModels)
          {
            ProductTransactionRow productTransactionRow = context.ProductTransactionRows.Where(x => x.Id == subcontractorLoadModel.Entity.Id).FirstOrDefault();
            productTransactionRow.LinkedProductTransactionRowId = lastLoadRowModel.Entity.Id;
          }
        }
        result = context.SaveChanges();
        // The final SaveChanges writes any pending waste entries and load links; it may write
        // none or several entries.
        if (result >= 0)
        {
          Result = true;
        }
        else
        {
          Result = false;
        }
      }
      return Result;
    }
    /// <summary>
    /// Loaded once and cached. The includes bring the purchase order, its supplier, the product and
    /// its group along, so they can be read after the context is disposed. When the first unload
    /// row has no purchase order row, the cache stays null and the check repeats on every read.
    /// </summary>
    public PurchaseOrderRow SubcontractorPurchaseOrderRow
    {
      get
      {
        using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
        {
          // A context is opened even when the cached value is returned.
          if (_subcontractorPurchaseOrderRow == null)
          {
            if (FirstSubcontractorUnloadModel != null && !FirstSubcontractorUnloadModel.Entity.PurchaseOrderRowId.IsNullOrZero())
            {
              _subcontractorPurchaseOrderRow = context.PurchaseOrderRows.Include("PurchaseOrder").Include("PurchaseOrder.Supplier").Include("Product").Include("Product.ProductGroup").Where(x => x.Id == FirstSubcontractorUnloadModel.Entity.PurchaseOrderRowId).FirstOrDefault();
            }
            else
            {
              _subcontractorPurchaseOrderRow = null;
            }
          }
          return _subcontractorPurchaseOrderRow;
        }
      }
      set
      {
        _subcontractorPurchaseOrderRow = value;
        NotifyPropertyChanged(nameof(SubcontractorPurchaseOrderRow));
      }
    }

    /// <summary>
    /// Returns the purchase order of the first live purchase order row pointing at this production
    /// order row, or 0 when there is none.
    /// </summary>
    public int PurchaseOrderId
    {
      get
      {
        using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
        {
          return context.PurchaseOrderRows.Where(x => x.ProductionOrderRowId == Entity.Id && !x.IsDeleted)
            .Select(x => x.PurchaseOrderId).FirstOrDefault();
        }
        
      }
    }

    /// <summary>
    /// Uses the same lookup as PurchaseOrderId and formats the row through PurchaseOrderRowModel.
    /// Returns an empty string when no row exists.
    /// </summary>
    public string PurchaseOrderRowFullName
    {
      get
      {
        using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
        {
          PurchaseOrderRow purchaseOderRow = context.PurchaseOrderRows.Where(x => x.ProductionOrderRowId == Entity.Id && !x.IsDeleted).FirstOrDefault();
          if (purchaseOderRow != null)
          {
            return new PurchaseOrderRowModel(purchaseOderRow).FullName;
          }
          return string.Empty;
        }
      }
    }

    /// <summary>
    /// Rebuilt on every read by merging each subcontractor row's waste entries with Union, which
    /// drops duplicates.
    /// </summary>
    public List<WasteQuantity> SubcontractorWasteQuantities
    {
      get
      {
        using (ErpDatabaseContainer context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
        {
          List<WasteQuantity> list = new List<WasteQuantity>();
          foreach (ProductTransactionRowModel allSubcontractorModel in AllSubcontractorModels)
          {
            list = list.Union(allSubcontractorModel.SubcontractorWasteQuantities).ToList();
          }
          return list;
        }
      }
    }

    public decimal SubcontractorTotalWasteQuantity
    {
      get
      {
        // Each access to SubcontractorWasteQuantities rebuilds the list, so a non-empty result is
        // built twice here. An empty list gives 0.
        if (SubcontractorWasteQuantities.Count > 0)
        {
          return SubcontractorWasteQuantities.Sum(x => x.Quantity);
        }
        return 0m;
      }
    }

    /// <summary>
    /// Null when there is no first load model. Otherwise it follows the row's product to its group.
    /// </summary>
    public ProductGroup SubcontractorLoadProductGroup => FirstSubcontractorLoadModel?.Entity.Product.ProductGroup;
  }
}
