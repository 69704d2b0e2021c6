namespace ERP.Core
{
    using System.Data.Entity;
    using System.Linq;
    using ERP.Database;
    using ERP.Domain;
    using ERP.Domain.Components;

    /// <summary>
    /// The corrugated sheet order transfers' settings: the transaction type, machine and deposit
    /// whose codes the settings name (DepositInformations.CorrugatedSheetOrderTransfers*Code), as
    /// the finished good order transfers read theirs.
    /// </summary>
    public static class CorrugatedSheetHelpers
    {
        /// <summary>The transfer transaction type's id; 0 when the setting names none.</summary>
        public static int TransferTransactionTypeId
        {
            get
            {
                var code = AppSettings.GetValue("DepositInformations.CorrugatedSheetOrderTransfersTransactionTypeCode");
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    return dbContext.TransactionTypes.AsNoTracking().Where(x => x.Code == code && !x.IsDeleted).Select(x => x.Id).FirstOrDefault();
                }
            }
        }

        /// <summary>The transfer machine's id; 0 when the setting names none.</summary>
        public static int TransferMachineId
        {
            get
            {
                var code = AppSettings.GetValue("DepositInformations.CorrugatedSheetOrderTransfersMachineCode");
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    return dbContext.Machines.AsNoTracking().Where(x => x.Code == code && !x.IsDeleted).Select(x => x.Id).FirstOrDefault();
                }
            }
        }

        /// <summary>The transfer deposit's id; 0 when the setting names none.</summary>
        public static int TransferDepositId
        {
            get
            {
                var code = AppSettings.GetValue("DepositInformations.CorrugatedSheetOrderTransfersDepositCode");
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    return dbContext.Deposits.AsNoTracking().Where(x => x.Code == code && !x.IsDeleted).Select(x => x.Id).FirstOrDefault();
                }
            }
        }
    }
}
