/*
 * Wraps a MachineAvailableFlute entity as a model. Its constructors only forward to the base, and
 * a null entity becomes a new one. Validation uses a MachineAvailableFluteValidator unless a
 * validator is already set; an existing one is kept.
 */
using System.Collections.Generic;
using ERP.Database;
using ERP.Domain;

namespace ERP.Core.Models
{
    public class MachineAvailableFluteModel : BaseModel<MachineAvailableFlute, IGenericTable<ITableField>>
    {
        public MachineAvailableFluteModel() : base() { }
        public MachineAvailableFluteModel(MachineAvailableFlute entity) : base(entity ?? new MachineAvailableFlute()) { }
        public MachineAvailableFluteModel(int id, ErpDatabaseContainer dbContext) : base(id, dbContext) { }
        public MachineAvailableFluteModel(int id, ErpDatabaseContainer dbContext, List<string> includes) : base(id, dbContext, includes) { }

        public override bool Validate()
        {
            Validator ??= new MachineAvailableFluteValidator();
            return base.Validate();
        }
    }
}
