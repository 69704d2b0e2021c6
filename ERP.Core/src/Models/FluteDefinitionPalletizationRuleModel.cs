using System.Collections.Generic;
using System.Linq;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;

namespace ERP.Core.Models
{
    /// <summary>
    /// Model of a flute definition's palletization rule: a condition (customer, sheet width or
    /// length, sheets or boxes order) with the sheets per stack it gives, refined by the rules
    /// nested under it. Conditions are the combo box "FlutePalletizationRulesConditions",
    /// relations the machine adjustments' ones.
    /// </summary>
    public class FluteDefinitionPalletizationRuleModel : BaseModel<FluteDefinitionPalletizationRule, IGenericTable<ITableField>>
    {
        public FluteDefinitionPalletizationRuleModel() : base() { }

        public FluteDefinitionPalletizationRuleModel(FluteDefinitionPalletizationRule entity) : base(entity ?? new FluteDefinitionPalletizationRule()) { }

        public FluteDefinitionPalletizationRuleModel(int id, ErpDatabaseContainer dbContext) : base(id, dbContext) { }

        public FluteDefinitionPalletizationRuleModel(int id, ErpDatabaseContainer dbContext, List<string> includes) : base(id, dbContext, includes) { }

        /// <summary>
        /// Whether the rule's node is open in the rules tree.
        /// </summary>
        public bool IsExpanded { get; set; }

        /// <summary>
        /// The live rules nested under this one.
        /// </summary>
        public List<FluteDefinitionPalletizationRuleModel> ChildrenFluteDefinitionPalletizationRules =>
            Entity.ChildrenFluteDefinitionPalletizationRules.Where(x => !x.IsDeleted).Select(x => new FluteDefinitionPalletizationRuleModel(x)).ToList();

        private static int Condition(string name) => AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.FlutePalletizationRulesConditions:" + name);

        private static int Relation(string name) => AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineAdjustmentsRelations:" + name);

        /// <summary>
        /// The sheets per stack of the flute definition for a sheet: the rules are tried in order
        /// at each level, the first that matches wins and its nested rules refine it, so the
        /// deepest match gives the figure. False (and 0) when no top-level rule matches.
        /// </summary>
        public static bool TryGetSheetsSheetsPerStack(int fluteDefinitionId, int sheetWidth, int sheetLength, int customerId, bool isFromSheetsOrder, out int sheetsPerStack)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                string customerCode = dbContext.Customers.Where(x => x.Id == customerId).Select(x => x.Code).FirstOrDefault() ?? string.Empty;
                var rules = dbContext.FluteDefinitionPalletizationRules.Where(x => x.FluteDefinitionId == fluteDefinitionId && !x.IsDeleted).ToList();
                return TryGet(rules, null, sheetWidth, sheetLength, customerCode, isFromSheetsOrder, out sheetsPerStack);
            }
        }

        private static bool TryGet(List<FluteDefinitionPalletizationRule> rules, int? fatherRuleId, int sheetWidth, int sheetLength, string customerCode, bool isFromSheetsOrder, out int sheetsPerStack)
        {
            foreach (var rule in rules.Where(x => x.FatherPalletizationRuleId == fatherRuleId).OrderBy(x => x.Id))
            {
                if (!Matches(rule, sheetWidth, sheetLength, customerCode, isFromSheetsOrder))
                    continue;
                if (!TryGet(rules, rule.Id, sheetWidth, sheetLength, customerCode, isFromSheetsOrder, out sheetsPerStack))
                    sheetsPerStack = rule.SheetsPerStack;
                return true;
            }
            sheetsPerStack = 0;
            return false;
        }

        /// <summary>
        /// Whether the sheet meets the rule: customer by code (=), width and length against a
        /// number (=, &lt;=, &gt;=, bounds included), sheets or boxes order against a yes/no value
        /// ("true"/"false" or "1"); other pairs never match.
        /// </summary>
        private static bool Matches(FluteDefinitionPalletizationRule rule, int sheetWidth, int sheetLength, string customerCode, bool isFromSheetsOrder)
        {
            int equal = Relation("="), lessOrEqual = Relation("<="), greaterOrEqual = Relation(">=");
            if (rule.RuleConditionId == Condition("Customer"))
                return rule.RuleRelationId == equal && customerCode == rule.RuleRelationValue;
            if (rule.RuleConditionId == Condition("Width") || rule.RuleConditionId == Condition("Length"))
            {
                if (!int.TryParse(rule.RuleRelationValue, out int value))
                    return false;
                int size = rule.RuleConditionId == Condition("Width") ? sheetWidth : sheetLength;
                return rule.RuleRelationId == equal && size == value
                    || rule.RuleRelationId == lessOrEqual && size <= value
                    || rule.RuleRelationId == greaterOrEqual && size >= value;
            }
            if (rule.RuleConditionId == Condition("IsSheetsOrder") || rule.RuleConditionId == Condition("IsBoxesOrder"))
            {
                if (rule.RuleRelationId != equal)
                    return false;
                if (!bool.TryParse(rule.RuleRelationValue, out bool ruleValue))
                    ruleValue = rule.RuleRelationValue == "1";
                bool isSheetsCondition = rule.RuleConditionId == Condition("IsSheetsOrder");
                return isSheetsCondition ? isFromSheetsOrder == ruleValue : isFromSheetsOrder != ruleValue;
            }
            return false;
        }
    }
}
