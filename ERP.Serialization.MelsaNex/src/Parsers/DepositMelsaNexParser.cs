/*
 * Maps deposits between the MelsaNex object model and the domain entity, and resolves a received
 * deposit to a database id. Decode and Encode copy only the code and description. GetId looks up a
 * non-deleted deposit by code and inserts a new one when none exists. TryGetId wraps GetId and
 * turns a zero id into null.
 */
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Utilities.MathExtensions;
using ERP.Serialization.MelsaNex.ObjectModels;
using System.Linq;

namespace ERP.Serialization.MelsaNex.Parsers
{
	public class DepositMelsaNexParser : BaseMelsaNexParser
	{
		public static Deposit Decode(DepositObjectModel DepositObjectModel)
		{
			if (DepositObjectModel == null) return null;

			var result = new Deposit
			{
				Code = DepositObjectModel.code,
				Description = DepositObjectModel.description
			};

			return result;
		}
        public static DepositObjectModel Encode(Deposit entity)
        {
            if (entity == null) return null;

            var result = new DepositObjectModel
            {
                code = entity.Code,
                description = entity.Description
            };
            return result;
        }
        public static int GetId(Deposit receivedDeposit, ErpDatabaseContainer dbContext)
		{
			if (receivedDeposit == null) return 0;

            var result = dbContext.Deposits.Where(x => x.Code == receivedDeposit.Code 
				&& x.IsDeleted == false)
				.Select(x => x.Id)
				.FirstOrDefault();

			// Only Code is matched among non-deleted rows. FirstOrDefault gives 0 when nothing
			// matches, and only then does the code go on to create a new deposit.
			if (result.IsNullOrZero() == false) return result;

			var newEntity = new Deposit();

			newEntity.Code = receivedDeposit.Code;
			newEntity.ExternalCode = receivedDeposit.ExternalCode;
			newEntity.Description = receivedDeposit.Description;

			dbContext.Deposits.Add(newEntity);
			dbContext.SaveChanges();
			return newEntity.Id;
		}
		public static int? TryGetId(Deposit receivedDeposit, ErpDatabaseContainer dbContext)
		{
			var result = GetId(receivedDeposit, dbContext);

			if (result == 0) return null;
			return result;
		}
	}
}
