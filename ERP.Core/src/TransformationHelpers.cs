namespace ERP.Core
{
    using System.Linq;
    using System.Threading.Tasks;
    using ERP.Database;
    using ERP.Domain.Components;

    /// <summary>
    /// Steps of the transformation (pre-pallet) flow.
    /// </summary>
    public static class TransformationHelpers
    {
        /// <summary>
        /// Loads a suspended pallet: its inbound row stops being suspended and is saved in the given
        /// context. False when the pallet has no suspended row.
        /// </summary>
        public static async Task<bool> ConfirmPallet(Pallet pallet, ErpDatabaseContainer dbContext)
        {
            return pallet != null && await pallet.ConfirmPallet(dbContext);
        }

        /// <summary>
        /// The id of the transaction type that holds the pre-pallets of purchase orders (the
        /// suspended transformation documents), from the transaction type code set in the deposit
        /// settings. 0 when no code is set or no such type exists: pre-pallet management is off.
        /// </summary>
        public static int GetPrePalletsTransactionTypeId(ErpDatabaseContainer dbContext)
        {
            string transactionTypeCode = AppSettings.GetValue("DepositInformations.PrePalletsTransactionType");
            if (string.IsNullOrEmpty(transactionTypeCode))
                return 0;

            return dbContext.TransactionTypes.Where(x => !x.IsDeleted && x.Code == transactionTypeCode).Select(x => x.Id).FirstOrDefault();
        }

        /// <summary>
        /// The id of the transformation transaction type (the first one, by id, whose treatment is
        /// transformation). 0 when there is none.
        /// </summary>
        public static Task<int> GetTransactionTypeId(ErpDatabaseContainer dbContext)
        {
            int transformationTreatmentId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeTreatments:Transformation");
            return Task.FromResult(dbContext.TransactionTypes.Where(x => !x.IsDeleted && x.TreatmentId == transformationTreatmentId).OrderBy(x => x.Id).Select(x => x.Id).FirstOrDefault());
        }
    }
}
