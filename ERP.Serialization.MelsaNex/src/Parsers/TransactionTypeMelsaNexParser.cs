/*
 * Converts transaction types between TransactionType and TransactionTypeObjectModel and looks up
 * their database keys. Decode and Encode copy code, external code, description and tray assembly
 * action type. Unlike the province, region, quality and supplier parsers, GetId never inserts: an
 * unknown code yields 0, and TryGetId turns that 0 into null.
 */
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Utilities.MathExtensions;
using ERP.Serialization.MelsaNex.ObjectModels;
using System.Linq;

namespace ERP.Serialization.MelsaNex.Parsers
{
    public class TransactionTypeMelsaNexParser : BaseMelsaNexParser
    {
        public static TransactionType Decode(TransactionTypeObjectModel TransactionTypeObjectModel)
        {
            if (TransactionTypeObjectModel == null) return null;


            return new TransactionType
            {
                Code = TransactionTypeObjectModel.code,
                ExternalCode = TransactionTypeObjectModel.externalCode,
                Description = TransactionTypeObjectModel.description,
                TrayAssemblyActionType = TransactionTypeObjectModel.trayAssemblyActionType,

            };
        }

        public static TransactionTypeObjectModel Encode(TransactionType entity)
        {
            if (entity == null) return null;
            return new TransactionTypeObjectModel
            {
                code = entity.Code,
                externalCode = entity.ExternalCode,
                description = entity.Description,
                trayAssemblyActionType = entity.TrayAssemblyActionType
            };
        }

        public static int GetId(TransactionType receivedTransactionType, ErpDatabaseContainer dbContext)
        {
            if (receivedTransactionType == null) return 0;

            // Only non-deleted rows with the same Code match. The method returns 0 both for a null
            // argument and for a code with no live row.
            int dbTransactionTypeId = dbContext.TransactionTypes.Where(x => x.Code == receivedTransactionType.Code && !x.IsDeleted).Select(x => x.Id).FirstOrDefault();

            if (!dbTransactionTypeId.IsNullOrZero())
                return dbTransactionTypeId;

            return 0;
        }

        /// <summary>
        /// No null check is needed here, because GetId already returns 0 for null. For example, an
        /// unknown code gives 0 from GetId and null from here.
        /// </summary>
        public static int? TryGetId(TransactionType receivedTransactionType, ErpDatabaseContainer dbContext)
        {

            int tempId = GetId(receivedTransactionType, dbContext);
            if (tempId == 0) return null;
            return tempId;
           
        }
    }
}
