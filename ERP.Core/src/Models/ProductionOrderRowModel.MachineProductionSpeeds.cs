/*
 * Moves pallets onto a target production order row by writing stock transfer transactions, and
 * works out the row's machine times and stock. For each deposit of the given pallets, GiroPallets
 * saves one transaction. Its outbound row takes the pallets' quantity out of their current
 * product. Its inbound row adds that quantity to a destination product, carried by cloned pallets.
 * MachineProductionSpeeds builds one step per BOM component and machine, and caches the list in
 * _machineProductionSpeeds on first read. ConcatMachineProductionSpeeds formats that cached list,
 * and MultiBomAssemblerAllDepositsStock reads stock for the row's product.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.DynaEstimates.CostsInfos;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.ComboBoxItems;
using ERP.Domain.Utilities.MathExtensions;
using MongoDB.Bson;

#endregion

namespace ERP.Core.Models;

public partial class ProductionOrderRowModel : BaseModel<ProductionOrderRow, IGenericTable<ITableField>>
{
    #region Public

    #region Properties

    /// <summary>
    /// Returns the snackbar text with one extra line per saved transaction. It returns an empty
    /// string if a deposit has no counter or a save writes no rows. Transactions already saved for
    /// earlier deposits stay saved in that case, but their lines are lost from the result.
    /// </summary>
    public static string GiroPallets(List<PalletModel> palletModels, int giroProductionOrderRowId,
        int? customDestinationProductId)
    {
        // One context serves every deposit, and SaveChanges runs once per deposit inside the loop,
        // so each deposit's transaction is committed on its own.
        using var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager
            .SelectedConnectionString);


        // Every transaction created here gets the state id stored under this settings key.
        var giroProductTransactionStateId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductTransactionStates:Printed");

        var giroMachineCode = AppSettings.GetValue("DepositInformations.FinishedGoodOrderTransfersMachineCode");
        // If no undeleted machine has the configured code, the transactions get MachineId 0
        // instead of failing.
        var giroMachineId = dbContext.Machines
            .AsNoTracking()
            .Where(x => x.Code == giroMachineCode && !x.IsDeleted)
            .FirstOrDefault()?.Id ?? 0;

        var giroTransactionTypeCode = AppSettings.GetValue("DepositInformations.FinishedGoodOrderTransfersTransactionTypeCode");
        // A missing transaction type gives id 0, and that 0 is also used as the counter key below.
        int giroTransactionTypeId = dbContext.TransactionTypes
            .AsNoTracking()
            .Where(x => x.Code == giroTransactionTypeCode && !x.IsDeleted)
            .FirstOrDefault()?.Id ?? 0;

        // The table and field ids locate the document counter kept on
        // ProductTransactions.TransactionTypeId. First throws if either row is missing.
        var tableId = dbContext.Tables.First(x => x.Name == "ProductTransactions").Id;
        var fieldId = dbContext.TableFields.AsNoTracking().First(x => x.Name == "TransactionTypeId" && x.TableId == tableId)
            .Id;

        // The counter is looked up once for the transaction type and narrowed to each deposit
        // inside the loop.
        var productTransactionCounterModel = CountersViewModel.GetCounter(tableId,
            fieldId,
            giroTransactionTypeId.ToString(), dbContext);
        var message = App.Resources.GetByKey("Default.Messages.ProductTransactionsCreated.Snackbar");

        // Each pallet's Entity.DepositLocation must be non-null here. With an empty list the loop
        // does not run, and only the bare snackbar text is returned.
        var depositIds = palletModels.Select(x => x.Entity.DepositLocation.DepositId).Distinct().ToList();



        foreach (var depositId in depositIds)
        {
            var pallets = palletModels.Where(x => x.Entity.DepositLocation.DepositId == depositId).ToList();
            // The first pallet alone decides the outbound row's product and production order row.
            // The quantities of all the deposit's pallets are summed onto that row.
            var firstPalletModel = pallets.First();
            ProductTransactionModel productTransactionModel = null;

            var productTransaction = new ProductTransaction
            {
                TransactionTypeId = giroTransactionTypeId,
                DocumentDate = DateTime.Now.Date,
                StateId = giroProductTransactionStateId,
                DepositId = depositId,
                MachineId = giroMachineId,
                UserId = SessionHandler.CurrentSession?.UserId
            };

            // The model is disposed at the end of each deposit, so its Deposit description is read
            // for the message before the block ends.
            using (productTransactionModel = new ProductTransactionModel(productTransaction))
            {
                // Gets the counter for this transaction's deposit. A null result aborts the whole
                // call, including deposits that have not been processed yet.
                var productTransactionCounterModelDeposit =
                    productTransactionModel.GetCounterModel(productTransactionCounterModel, dbContext);

                if (productTransactionCounterModelDeposit != null)
                {
                    // GetNextAvailableCodeAndId returns the next document number and passes the
                    // counter row's id out, so the number can be traced to its counter.
                    productTransactionModel.Entity.DocumentNumber =
                        productTransactionCounterModelDeposit
                            .GetNextAvailableCodeAndId(out var productReceivalCounterModelDepositId);
                    productTransactionModel.Entity.DocumentNumberCounterId = productReceivalCounterModelDepositId;
                }
                else
                {
                    return string.Empty;
                }

                // Example: pallets of 100, 100 and 50 give 250. The outbound row then holds -250
                // in its main, alternative and invoice quantities, the inbound row holds +250, and
                // both rows have UdcNumber 3.
                var totalQty = pallets.Sum(x => x.Entity.Quantity);

                // A pallet with no production order row puts 0 on the outbound row.
                var productionOrderRowId = firstPalletModel.Entity.ProductionOrderRowId ?? 0;
                var firstPalletProduct = dbContext.Products
                    .AsNoTracking()
                    .Include("ProductGroup.Material")
                    .Where(x => x.Id == firstPalletModel.Entity.ProductId && !x.IsDeleted).First();

                // The invoice unit is taken from the alternative unit, the same way the inbound
                // row below sets it.
                var transactionRowFrom = new ProductTransactionRow
                {
                    ProductionOrderRowId = productionOrderRowId,
                    IsClosed = false,
                    ProductId = firstPalletProduct.Id,
                    Description1 = firstPalletProduct.Description1,
                    Description2 = firstPalletProduct.Description2,
                    Description3 = firstPalletProduct.Description3,
                    Dimension1 = firstPalletProduct.Dimension1 ?? 0,
                    Dimension2 = firstPalletProduct.Dimension2 ?? 0,
                    Dimension3 = firstPalletProduct.Dimension3 ?? 0,
                    MainQuantity = totalQty * -1,
                    MainMeasureUnitId = firstPalletProduct.MainMeasureUnitId,
                    AlternativeQuantity = totalQty * -1,
                    AlternativeMeasureUnitId = firstPalletProduct.AlternativeMeasureUnitId,
                    InvoiceQuantity = totalQty * -1,
                    InvoiceMeasureUnitId = firstPalletProduct.AlternativeMeasureUnitId,
                    UdcNumber = pallets.Count(),
                    Grammage = firstPalletProduct.Grammage,
                    IsDeleted = false,
                    ProductCategoryId = firstPalletProduct.ProductCategoryId,
                    IsPalletMovement = false,
                    CreationDate = DateTime.Now
                };

                productTransactionModel.Entity.ProductTransactionRows.Add(transactionRowFrom);

                // Rows are numbered 1-based by their position in the collection. The outbound row
                // is added first, so it numbers ahead of the inbound row.
                transactionRowFrom.RowNumber =
                    productTransactionModel.Entity.ProductTransactionRows.IndexOf(transactionRowFrom) + 1;

                // This row may come back null; only the branches that do not use a custom
                // destination product read its ProductId.
                var giroProductionOrderRow = dbContext.ProductionOrderRows
                    .AsNoTracking()
                    .Where(x => x.Id == giroProductionOrderRowId).FirstOrDefault();
                Product destinationProduct = null;

                // Chooses the destination product. A non-null, non-zero custom id wins. Otherwise,
                // if the first pallet's material is not a finished good, the code searches by
                // code. If it is a finished good, the target row's own product is used.
                if (!MathExtensions.IsNullOrZero(customDestinationProductId))
                {
                    destinationProduct = dbContext.Products
                        .AsNoTracking()
                        .Where(x => x.Id == customDestinationProductId && !x.IsDeleted)
                        .First();
                }
                else if (firstPalletProduct.ProductGroup.Material.ProductTypeId != ProductGroupProductTypes.FinishedGood)
                {
                    // The target row's product code is looked up in widening scopes. First it is
                    // matched within the source product's group, then within the same material,
                    // then within the same product type. If none matches, the source product
                    // itself is used, so the pallets keep their product.
                    var productCode = dbContext.Products
                        .AsNoTracking()
                        .Where(x => x.Id == giroProductionOrderRow.ProductId && !x.IsDeleted)
                        .Select(x => x.Code).FirstOrDefault();

                    destinationProduct = dbContext.Products
                        .AsNoTracking()
                        .Where(x => x.Code == productCode && x.ProductGroupId == firstPalletProduct.ProductGroupId &&
                                    !x.IsDeleted)
                        .FirstOrDefault();

                    if (destinationProduct == null)
                    {
                        destinationProduct = dbContext.Products
                            .AsNoTracking()
                            .Where(x => x.Code == productCode &&
                                        x.ProductGroup.MaterialId == firstPalletProduct.ProductGroup.MaterialId &&
                                        !x.IsDeleted)
                            .FirstOrDefault();
                    }

                    if (destinationProduct == null)
                    {
                        destinationProduct = dbContext.Products
                            .AsNoTracking()
                            .Where(x => x.Code == productCode &&
                                        x.ProductGroup.Material.ProductTypeId ==
                                        firstPalletProduct.ProductGroup.Material.ProductTypeId && !x.IsDeleted)
                            .FirstOrDefault();
                    }

                    if (destinationProduct == null)
                    {
                        destinationProduct = dbContext.Products
                            .AsNoTracking()
                            .Where(x => x.Id == firstPalletModel.Entity.ProductId &&
                                        !x.IsDeleted)
                            .FirstOrDefault();
                    }
                }
                else
                {
                    // First throws if the target row's product is missing or deleted.
                    destinationProduct = dbContext.Products
                        .AsNoTracking()
                        .Where(x => x.Id == giroProductionOrderRow.ProductId && !x.IsDeleted)
                        .First();
                }

                var transactionRowTo = new ProductTransactionRow
                {
                    ProductionOrderRowId = giroProductionOrderRowId,
                    IsClosed = false,
                    ProductId = destinationProduct.Id,
                    Description1 = destinationProduct.Description1,
                    Description2 = destinationProduct.Description2,
                    Description3 = destinationProduct.Description3,
                    Dimension1 = destinationProduct.Dimension1 ?? 0,
                    Dimension2 = destinationProduct.Dimension2 ?? 0,
                    Dimension3 = destinationProduct.Dimension3 ?? 0,
                    MainQuantity = totalQty,
                    MainMeasureUnitId = destinationProduct.MainMeasureUnitId,
                    AlternativeQuantity = totalQty,
                    AlternativeMeasureUnitId = destinationProduct.AlternativeMeasureUnitId,
                    InvoiceQuantity = totalQty,
                    InvoiceMeasureUnitId = destinationProduct.AlternativeMeasureUnitId,
                    UdcNumber = pallets.Count(),
                    Grammage = destinationProduct.Grammage,
                    IsDeleted = false,
                    ProductCategoryId = destinationProduct.ProductCategoryId,
                    IsPalletMovement = false,
                    CreationDate = DateTime.Now
                };

                productTransactionModel.Entity.ProductTransactionRows.Add(transactionRowTo);

                transactionRowTo.RowNumber =
                    productTransactionModel.Entity.ProductTransactionRows.IndexOf(transactionRowTo) + 1;

                // Builds the inbound side. Each pallet is re-read untracked and its Id is set to
                // 0, so saving inserts it as a new pallet. The new pallet is tied to the inbound
                // row, the destination product and the target row, and has no father pallet.
                foreach (var depositPalletModel in pallets)
                {
                    var clonedPallet =
                        dbContext.Pallets.AsNoTracking().Where(x => x.Id == depositPalletModel.Entity.Id).FirstOrDefault();
                    clonedPallet.Id = 0;

                    // The join row copies the pallet's stored quantity. It references the clone
                    // through the Pallet navigation, because the clone has no id yet.
                    var ptrrp = new ProductTransactionRowPallet
                    {
                        Quantity = clonedPallet.Quantity,
                    };

                    var palletModel = new PalletModel(clonedPallet);
                    palletModel.Entity.InboundProductTransactionRow = transactionRowTo;
                    palletModel.Entity.ProductId = destinationProduct.Id;
                    palletModel.Entity.ProductionOrderRowId = giroProductionOrderRowId;
                    palletModel.Entity.FatherPalletId = null;
                    ptrrp.Pallet = palletModel.Entity;

                    transactionRowTo.ProductTransactionRowPallets.Add(ptrrp);
                }

                // Builds the outbound side. The originals are loaded tracked this time, so setting
                // the outbound row and HasBeenDownloaded on them is written by the same
                // SaveChanges.
                foreach (var depositPalletModel in pallets)
                {
                    var depositPallet =
                        dbContext.Pallets.Where(x => x.Id == depositPalletModel.Entity.Id).FirstOrDefault();

                    depositPallet.OutboundProductTransactionRow = transactionRowFrom;

                    depositPallet.HasBeenDownloaded = true;
                    // The join row points at the existing pallet by PalletId rather than by
                    // navigation.
                    var ptrrp = new ProductTransactionRowPallet
                    {
                        Quantity = depositPallet.Quantity,
                        PalletId = depositPallet.Id
                    };

                    // Every undeleted trip row that holds the pallet is flagged deleted, which
                    // takes the pallet off its trips.
                    var trp = dbContext.TripRowPallets
                        .Where(x => x.PalletId == depositPallet.Id && !x.IsDeleted).ToList();

                    foreach (var tripRowPallet in trp) tripRowPallet.IsDeleted = true;

                    transactionRowFrom.ProductTransactionRowPallets.Add(ptrrp);
                }

                // Adding the transaction inserts it together with its rows, join rows and cloned
                // pallets. The tracked changes to the original pallets and trip rows are written
                // in the same save.
                dbContext.ProductTransactions.Add(productTransactionModel.Entity);

                var result = dbContext.SaveChanges();

                // SaveChanges returns the number of rows written; zero means nothing was stored.
                if (result < 1) return string.Empty;

                var productTransactionCreationMessage =
                    App.Resources.GetByKey("Entities.ProductTransaction.Properties.DocumentNumber.Label") +
                    ": " + productTransactionModel.Entity.DocumentNumber +
                    " " + App.Resources.GetByKey("Entities.Default.Properties.Deposit.Label") +
                    ": " + productTransactionModel.Deposit.Description;

                // Each deposit's document number and deposit description go on a new line of the
                // message.
                message += "\r\n" + productTransactionCreationMessage;

            }
        }

        return message;
    }

    /// <summary>
    /// The list is built on the first read and reused afterwards. A product with no BOM gets an
    /// empty list, which is cached too, so later reads do not query again.
    /// </summary>
    public List<MachineProductionSpeed> MachineProductionSpeeds
    {
        get
        {
            if (_machineProductionSpeeds is null)
            {
                _machineProductionSpeeds = new List<MachineProductionSpeed>();

                using var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager
                    .SelectedConnectionString);

                // FirstOrDefault yields 0 when the product has no BOM, and the check below handles
                // that case.
                var bomId = dbContext.Boms
                    .Where(x => x.ProductId == Entity.ProductId)
                    .Select(x => x.Id).FirstOrDefault();

                if (MathExtensions.IsNullOrZero(bomId)) return _machineProductionSpeeds;

                using var bomModel = new BomModel(bomId, dbContext, BomModel.DefaultIncludes);

                var bomComponents = bomModel.Entity.BomComponents
                    .Where(x => x.BomRoutingId.HasValue && !x.IsDeleted)
                    .OrderBy(x => x.BomRouting.Sequence).ToList();

                var productQuantity = Entity.Quantity;

                // The callback gets a component, its machine and the quantity worked out from the
                // row's quantity. Each call appends exactly one step to the cached list.
                BomComponentModel.IterateBomComponentsAndGetQuantities(dbContext, bomModel.Entity, productQuantity,
                    false, (bomComponent, machine, quantity) =>
                    {
                        double minutes = 0;
                        // Takes the consumption part with the highest report id for this routing
                        // step, machine and row. Recorded times win over the computed ones.
                        var lastProductionOrderRowConsumption =
                            (from parts in
                                    dbContext.ProductionOrderRowConsumptionsPartsForMachines
                                where
                                    parts.BomRoutingId == bomComponent.BomRoutingId && parts.MachineId == machine.Id &&
                                    parts.ProductionOrderRowId == Entity.Id
                                orderby
                                    parts.ProductionOrderRowConsumptionReportId descending
                                select parts).FirstOrDefault();

                        var alternateCode = machine.AlternativeCode;
                        if (lastProductionOrderRowConsumption != null)
                        {
                            // Example: an ExecutionTime of 5400 gives 90 minutes.
                            minutes = lastProductionOrderRowConsumption.ExecutionTime / 60.0;
                        }
                        else
                        {
                            // The pattern is true for a null speed as well as a zero or negative
                            // one, so those cases yield 0 minutes.
                            if (bomComponent.ProductionSpeed is not > 0)
                            {
                                minutes = 0;
                            }
                            else
                            {
                                // Example: quantity 12000 at speed 100 gives 120, and 120 / 60
                                // gives 2.0 minutes. The division result is rounded to a whole
                                // number before it is converted.
                                var timeLeft = (int) Math.Round((double) quantity / (double) bomComponent.ProductionSpeed);
                                minutes = timeLeft / 60.0;
                            }
                        }

                        // The setup time is PlannedBufferTime if set, else Bufer, else 0.
                        var setupTime = machine.PlannedBufferTime ?? machine.Bufer ?? 0;

                        if (machine.Workers is null)
                        {
                            // This writes 1 onto the shared Machine instance itself, so later
                            // readers of the machine also see it.
                            machine.Workers = 1;
                        }

                        // Example: 90 run minutes plus 30 setup over the default 480 gives 0.25,
                        // which rounds up to 1 person. With 500 run minutes the result is 2.
                        var peopleCount = (int) Math.Ceiling((minutes + setupTime) / (machine.HourEfficiency ?? 480));

                        // ProductTotalTime becomes 0 when HourEfficiency is null, because the
                        // whole division is null before ?? applies. People count uses 480 in that
                        // case instead. MachineCoefficient divides ProductionOrderCount by Workers
                        // unless Workers is 0; for example, 6 orders over 3 workers gives 2.
                        var mainProductionRowMachine = new MachineProductionSpeed
                        {
                            Id = machine.Id,
                            Machine = machine,
                            Component = bomComponent,
                            Time = minutes,
                            BatchSize = 1,
                            AlternateCode = alternateCode,
                            MachineHrPerf = machine.HourEfficiency ?? 0,
                            PeopleCount = peopleCount,
                            SetupTime = setupTime,
                            ProductTotalTime = (minutes + setupTime) / machine.HourEfficiency ?? 0,
                            MachineCoefficient = (machine.Workers ?? 0) != 0
                                ? bomComponent.ProductionOrderCount / (decimal) (machine.Workers ?? 1)
                                : bomComponent.ProductionOrderCount
                        };

                        // More than one worker makes the step a team step. Otherwise the step's
                        // stand type decides, together with the alternative-code test.
                        if (machine.Workers > 1 || (machine.StandType is not null && machine.StandType.Id != 1 &&
                                                    (!string.IsNullOrEmpty(machine.AlternativeCode) ||
                                                     machine.AlternativeCode == "0" || machine.AlternativeCode != "-1")))
                        {
                            mainProductionRowMachine.IsTeam = true;
                        }
                        else
                        {
                            mainProductionRowMachine.IsTeam = false;
                        }

                        _machineProductionSpeeds.Add(mainProductionRowMachine);
                    });
            }

            return _machineProductionSpeeds;
        }
    }

    /// <summary>
    /// Reading this builds the cached steps if needed. Each step is shown as "1) CODE (2 h 5 min);
    /// ", using the machine processing code when one is set and the machine code otherwise. The
    /// text keeps a trailing "; ".
    /// </summary>
    public string ConcatMachineProductionSpeeds
    {
        get
        {
            if (MachineProductionSpeeds is not null && MachineProductionSpeeds.Any())
            {
                var concatedString = string.Empty;
                var i = 1;

                foreach (var machine in MachineProductionSpeeds)
                {
                    // The counter i numbers the steps from 1 in list order, which follows the
                    // order the BOM iteration added them.
                    concatedString += $"{i}) {machine.MachineProcessing?.Code ?? machine.Machine.Code} ({machine.ParsedTime}); ";

                    i++;
                }

                return concatedString;
            }

            return string.Empty;
        }
    }

    /// <summary>
    /// With no deposit set (null or zero), the stock comes from ProductModel.AvailableStock of the
    /// row's product. Otherwise it comes from ProductStockInDeposit for that deposit.
    /// </summary>
    public decimal MultiBomAssemblerAllDepositsStock
    {
        get
        {
            if (DepositId.IsNullOrZero())
            {
                using var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager
                    .SelectedConnectionString);
                // A missing product gives null here, and it is passed to ProductModel as it is.
                var product = dbContext.Products.AsNoTracking().Where(x => x.Id == Entity.ProductId).FirstOrDefault();
                var availableStock = new ProductModel(product).AvailableStock;

                return availableStock;
            }

            return ProductModel.ProductStockInDeposit(Entity.ProductId, (int) DepositId, false, true, null, true);
        }
    }

    #endregion

    #endregion

    /// <summary>
    /// A machine step of the row's production time, as MachineProductionSpeeds builds it from the
    /// BOM's routing: the minutes it takes (from the last consumption report, else from the
    /// component's speed), the machine's setup time, the people it needs and whether it runs
    /// as a team.
    /// </summary>
    public class MachineProductionSpeed
    {
        /// <summary>
        /// MachineProductionSpeeds fills this with the machine's Id.
        /// </summary>
        public int Id { get; set; }

        public Machine Machine { get; set; }

        /// <summary>
        /// The machine processing of the step; the row's steps are built without one.
        /// </summary>
        public MachineProcessing MachineProcessing { get; set; }

        public BomComponent Component { get; set; }

        /// <summary>
        /// The run time in minutes.
        /// </summary>
        public double Time { get; set; }

        /// <summary>
        /// MachineProductionSpeeds always sets this to 1.
        /// </summary>
        public int BatchSize { get; set; }

        public string AlternateCode { get; set; }

        /// <summary>
        /// The machine's HourEfficiency, or 0 when it has none.
        /// </summary>
        public double MachineHrPerf { get; set; }

        /// <summary>
        /// The rounded-up count of HourEfficiency-sized blocks (480 by default) in run time plus
        /// setup time.
        /// </summary>
        public int PeopleCount { get; set; }

        /// <summary>
        /// The setup time in minutes.
        /// </summary>
        public int SetupTime { get; set; }

        /// <summary>
        /// Run time plus setup time divided by HourEfficiency, or 0 when the machine has no
        /// HourEfficiency.
        /// </summary>
        public double ProductTotalTime { get; set; }

        /// <summary>
        /// The component's ProductionOrderCount divided by the machine's workers, or the count
        /// itself when Workers is 0.
        /// </summary>
        public decimal MachineCoefficient { get; set; }

        public bool IsTeam { get; set; }

        /// <summary>
        /// Run and setup time together, shown as the estimates show a machine's time: "2 h 25 min",
        /// the hours left out below an hour.
        /// </summary>
        public string ParsedTime
        {
            get
            {
                // The sum is rounded up to whole minutes. Example: Time 120.4 with SetupTime 25
                // gives 146, shown as "2 h 26 min". A Time of 40 with no setup shows "40 min".
                int totalMinutes = (int)Math.Ceiling(Time + SetupTime);
                int hours = totalMinutes / 60;

                return hours == 0 ? $"{totalMinutes % 60} min" : $"{hours} h {totalMinutes % 60} min";
            }
        }
    }
}
