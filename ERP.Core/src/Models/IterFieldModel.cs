using System.Collections.Generic;
using ERP.Database;
using ERP.Domain;

namespace ERP.Core.Models
{
    /// <summary>
    /// Model of a project's iter field: one value of a project's procedure, laid out by its
    /// definition (page, group and position).
    /// </summary>
    public class IterFieldModel : BaseModel<IterField, IGenericTable<ITableField>>
    {
        public IterFieldModel() : base() { }

        public IterFieldModel(IterField entity) : base(entity ?? new IterField()) { }

        public IterFieldModel(int id, ErpDatabaseContainer dbContext) : base(id, dbContext) { }

        public IterFieldModel(int id, ErpDatabaseContainer dbContext, List<string> includes) : base(id, dbContext, includes) { }

        private IterFieldDefinitionModel _fieldDefinition;

        /// <summary>
        /// The definition the field follows.
        /// </summary>
        public IterFieldDefinitionModel FieldDefinition =>
            _fieldDefinition != null && _fieldDefinition.Entity == Entity.IterFieldDefinition
                ? _fieldDefinition
                : _fieldDefinition = new IterFieldDefinitionModel(Entity.IterFieldDefinition);

        /// <summary>
        /// The fields sharing this field's definition sequence, when this one carries the group
        /// (the project's page shows them in one slot).
        /// </summary>
        public List<IterFieldModel> FieldsGroup { get; set; }
    }

    /// <summary>
    /// Model of an iter field definition: where a field of a procedure shows (page, group,
    /// sequence).
    /// </summary>
    public class IterFieldDefinitionModel : BaseModel<IterFieldDefinition, IGenericTable<ITableField>>
    {
        public IterFieldDefinitionModel() : base() { }

        public IterFieldDefinitionModel(IterFieldDefinition entity) : base(entity ?? new IterFieldDefinition()) { }
    }
}
