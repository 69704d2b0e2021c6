/*
 * Maps machines between the MelsaNex object model and the domain entity by code and description,
 * and looks up a received machine's database id.
 */
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Utilities.MathExtensions;
using ERP.Serialization.MelsaNex.ObjectModels;
using System.Linq;

namespace ERP.Serialization.MelsaNex.Parsers
{
    public class MachineMelsaNexParser : BaseMelsaNexParser
    {
        public static Machine Decode(MachineObjectModel MachineObjectModel)
        {
            if (MachineObjectModel == null) return null;

            var result = new Machine
            {
                Code = MachineObjectModel.code,
                Description = MachineObjectModel.description				
            };

            return result;
        }
        public static MachineObjectModel Encode(Machine entity)
        {
            if (entity == null) return null;

            var result = new MachineObjectModel
            {
                code = entity.Code,
                description = entity.Description
            };
            return result;
        }
        public static int GetId(Machine receivedMachine, ErpDatabaseContainer dbContext)
        {
            if (receivedMachine == null) return 0;

            // This is a lookup only. A null machine, or a code with no non-deleted match, yields
            // 0, since FirstOrDefault gives 0 for no match. No row is created, unlike in the
            // deposit and destination parsers.
            var result = dbContext.Machines.Where(x => x.Code == receivedMachine.Code
                && x.IsDeleted == false)
                .Select(x => x.Id)
                .FirstOrDefault();

            return result;
        }
    }
}
