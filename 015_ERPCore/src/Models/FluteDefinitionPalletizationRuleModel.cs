using System.Collections.Generic;
using ERP.Database;
using ERP.Domain;

namespace ERP.Core.Models
{
    public class FluteDefinitionPalletizationRuleModel : BaseModel<FluteDefinitionPalletizationRule, IGenericTable<ITableField>>
    {
        public FluteDefinitionPalletizationRuleModel() : base() { }
        public FluteDefinitionPalletizationRuleModel(FluteDefinitionPalletizationRule entity) : base(entity ?? new FluteDefinitionPalletizationRule()) { }
        public FluteDefinitionPalletizationRuleModel(int id, ErpDatabaseContainer dbContext) : base(id, dbContext) { }
        public FluteDefinitionPalletizationRuleModel(int id, ErpDatabaseContainer dbContext, List<string> includes) : base(id, dbContext, includes) { }
    }
}
