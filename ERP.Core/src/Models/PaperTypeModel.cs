using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ERP.Database;
using ERP.Database.Finals;
using ERP.Domain;

namespace ERP.Core.Models
{
    /// <summary>
    /// Model of a paper type (a grade of liner or fluting paper): its colour, and the value per kg
    /// final costs are worked out at.
    /// </summary>
    public class PaperTypeModel : BaseModel<PaperType, IGenericTable<ITableField>>
    {
        public PaperTypeModel() : base() { }

        public PaperTypeModel(PaperType entity) : base(entity ?? new PaperType()) { }

        public PaperTypeModel(int id, ErpDatabaseContainer dbContext) : base(id, dbContext) { }

        public PaperTypeModel(int id, ErpDatabaseContainer dbContext, List<string> includes) : base(id, dbContext, includes) { }

        /// <summary>
        /// The paper's colour as the user reads it.
        /// </summary>
        public string ColorString
        {
            get
            {
                var item = Entity.ColorIdComboBoxItem;
                if (item == null && Entity.ColorId != 0)
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        item = dbContext.ComboBoxItems.FirstOrDefault(x => x.Id == Entity.ColorId);
                    }
                }
                return item == null ? string.Empty : new ComboBoxItemModel(item).Translated;
            }
        }

        /// <summary>
        /// The value per kg of the paper type for final costs: the latest month recorded for it
        /// (months without a value skipped); 0 when none is.
        /// </summary>
        public static decimal GetFinalValue(int paperTypeId)
        {
            using (var dbContext = new FinalsDbContext("name=FinalsDbContext"))
            {
                return dbContext.PaperTypesMonthlyValues
                    .Where(x => x.PaperTypeId == paperTypeId && x.ValuePerKg != null)
                    .OrderByDescending(x => x.Year).ThenByDescending(x => x.Month)
                    .Select(x => x.ValuePerKg).FirstOrDefault() ?? 0;
            }
        }

        public static Task<decimal> GetFinalValueAsync(int paperTypeId) => Task.Run(() => GetFinalValue(paperTypeId));

        public override bool Validate()
        {
            if (Validator == null)
                Validator = new PaperTypeValidator();
            return base.Validate();
        }
    }
}
