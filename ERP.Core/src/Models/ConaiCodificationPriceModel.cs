using System;
using System.Collections.Generic;
using ERP.Database;
using ERP.Domain;

namespace ERP.Core.Models
{
    /// <summary>
    /// Model of a CONAI codification's price from a date on.
    /// </summary>
    public class ConaiCodificationPriceModel : BaseModel<ConaiCodificationPrice, IGenericTable<ITableField>>
    {
        public ConaiCodificationPriceModel() : base() { }

        public ConaiCodificationPriceModel(ConaiCodificationPrice entity) : base(entity ?? new ConaiCodificationPrice()) { }

        public ConaiCodificationPriceModel(int id, ErpDatabaseContainer dbContext) : base(id, dbContext) { }

        public ConaiCodificationPriceModel(int id, ErpDatabaseContainer dbContext, List<string> includes) : base(id, dbContext, includes) { }

        /// <summary>
        /// The earliest date a new price may start (the date of the latest price before it).
        /// </summary>
        public DateTime MinDate { get; set; }

        public override bool Validate()
        {
            if (Validator == null)
                Validator = new ConaiCodificationPriceValidator();
            return base.Validate();
        }
    }
}
