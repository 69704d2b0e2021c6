/*
 * Wraps a pallet-type palletization rule entity for editing, and works out from a per-pallet-type
 * tree of these rules how many bundles fit across a pallet's width and length.
 * TryGetSheetsPalletNumBundle looks up the customer and flute codes. _tryGetSheetsPalletNumBundle
 * then walks the rule tree from its root rules downward, testing each rule with _checkCondition
 * against condition and relation ids read from application settings. The deepest matching rule
 * along the first matching path supplies the result. The overrides load, save and delete entities,
 * each opening its own database context unless the caller passes one in.
 */
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using FluentValidation;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;

namespace ERP.Core.Models
{
    public class PalletTypePalletizationRuleModel : BaseModel<PalletTypePalletizationRule, IGenericTable<ITableField>>
    {
        /// <summary>
        /// Backs IsExpanded; every set raises change notification, even when the value is
        /// unchanged.
        /// </summary>
        private bool _isExpanded;
        /// <summary>
        /// Cache for the child models; it stays null until ChildrenPalletTypePalletizationRules is
        /// first read, which then builds it once.
        /// </summary>
        private ObservableCollection<PalletTypePalletizationRuleModel> _childrenPalletTypePalletizationRules;

        // Properties -------------
        public bool IsExpanded
        {
            get { return _isExpanded; }
            set
            {
                _isExpanded = value;
                NotifyPropertyChanged("IsExpanded");
            }
        }

        public ObservableCollection<PalletTypePalletizationRuleModel> ChildrenPalletTypePalletizationRules
        {
            get
            {
                // The collection is built once from the entity's children, skipping soft-deleted
                // ones. Later changes to the entity's children do not show up until the setter
                // replaces the collection.
                if(_childrenPalletTypePalletizationRules == null)
                {
                    // Each child entity gets its own new wrapper model, so each child keeps its
                    // own IsExpanded state.
                    _childrenPalletTypePalletizationRules = new ObservableCollection<PalletTypePalletizationRuleModel>(
                        Entity.ChildrenPalletTypePalletizationRules.Where(x => x.IsDeleted == false).ToList().Select(x => new PalletTypePalletizationRuleModel(x))
                        );
                }
                return _childrenPalletTypePalletizationRules;
            }
            set
            {
                _childrenPalletTypePalletizationRules = value;
                NotifyPropertyChanged("ChildrenPalletTypePalletizationRules");
            }
        }


        /// <summary>
        /// Each read opens a new database context and looks up the ComboBoxItem whose id is the
        /// rule's condition id. It returns the item's resource key, or its Name when the key is
        /// null, or an empty string when no item matches.
        /// </summary>
        public string RuleConditionResourceKey
        {
            get
            {
                using (ErpDatabaseContainer context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    ComboBoxItem val = context.ComboBoxItems.Where(e => e.Id == Entity.RuleConditionId).FirstOrDefault();
                    return val != null ? (val.NameResourceKey ?? val.Name) : "";
                }
            }
        }

        /// <summary>
        /// Same lookup as RuleConditionResourceKey, but keyed on the rule's relation id.
        /// </summary>
        public string RuleRelationResourceKey
        {
            get
            {
                using (ErpDatabaseContainer context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    ComboBoxItem val = context.ComboBoxItems.Where(e => e.Id == Entity.RuleRelationId).FirstOrDefault();
                    return val != null ? (val.NameResourceKey ?? val.Name) : "";
                }
            }
        }

        /// <summary>
        /// The relation and condition ids below are read from application settings on every access.
        /// _checkCondition compares them with the entity's RuleRelationId and RuleConditionId.
        /// </summary>
        public static int RelationGreaterOrEqualId
        {
            get { return AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineAdjustmentsRelations:>="); }
        }

        public static int RelationLessOrEqualId
        {
            get { return AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineAdjustmentsRelations:<="); }
        }

        public static int RelationEqualId
        {
            get { return AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineAdjustmentsRelations:="); }
        }

        public static int ConditionCustomerId
        {
            get { return AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.PalletTypePalletizationRulesConditions:Customer"); }
        }

        public static int ConditionFluteId
        {
            get { return AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.PalletTypePalletizationRulesConditions:Flute"); }
        }

        public static int ConditionWidthId
        {
            get { return AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.PalletTypePalletizationRulesConditions:Width"); }
        }

        public static int ConditionLengthId
        {
            get { return AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.PalletTypePalletizationRulesConditions:Length"); }
        }

        public static int ConditionIsSheetsOrderId
        {
            get { return AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.PalletTypePalletizationRulesConditions:IsSheetsOrder"); }
        }

        public static int ConditionIsBoxesOrderId
        {
            get { return AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.PalletTypePalletizationRulesConditions:IsBoxesOrder"); }
        }


        /// <summary>
        /// Empty constructor : create an empty Database entity to create a new entry
        /// cf : Entity property
        /// </summary>
        public PalletTypePalletizationRuleModel()
        {
        }


        /// <summary>
        /// Create a ViewModel based on the id of a Database entry
        /// </summary>
        /// <param name="PalletTypePalletizationRuleId">The id of a Database entry</param>
        /// <param name="dbContext">The Database context to use to retrieve the entity</param>
        public PalletTypePalletizationRuleModel(int PalletTypePalletizationRuleId, ErpDatabaseContainer dbContext) : base(PalletTypePalletizationRuleId, dbContext)
        {
        }


        /// <summary>
        /// Create a ViewModel from an already filled entity from the Database
        /// </summary>
        /// <param name="entity">The entity to use for create the ViewModel</param>
        public PalletTypePalletizationRuleModel(PalletTypePalletizationRule entity = null) : base(entity == null ? new PalletTypePalletizationRule() : entity)
        {
            
        }

        // STATIC FUNCTION ------------------------------
        public static bool TryGetSheetsPalletNumBundle(int palletTypeId, int sheetWidth, int sheetLength, int customerId, int productionQualityId, bool isFromSheetsOrder,
            out int palletNumBundleWidth, out int palletNumBundleLength)
        {
            // A customer or quality that is not found, or a quality without a flute definition,
            // yields an empty code. Customer and Flute rules then match only a rule value that is
            // itself empty.
            using (ErpDatabaseContainer context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var customer = context.Customers.Where(x => x.Id ==  customerId).FirstOrDefault();
                var fluteDefinition = context.Qualities.Where(x => x.Id == productionQualityId).Select(x => x.FluteDefinition).FirstOrDefault();

                // A null father id starts the search at the pallet type's root rules.
                return _tryGetSheetsPalletNumBundle(context, palletTypeId, null, sheetWidth, sheetLength, customer?.Code ?? string.Empty,
                    fluteDefinition?.Code ?? string.Empty, isFromSheetsOrder, out palletNumBundleWidth, out palletNumBundleLength);

            }
        }

        /// <summary>
        /// Returns true with the bundle counts of the deepest matching rule, else false with both
        /// counts zero. At each level, rules are tried in the order the query returns them, with no
        /// ordering applied, and the first whose condition holds wins. Its children are searched
        /// next, and if none matches its own counts are used. Example: root Width &gt;= 1000 (2 x
        /// 3) with child Customer = C1 (1 x 2); a 1200-wide sheet for C1 gives 1 x 2, for any other
        /// customer 2 x 3, and an 800-wide sheet returns false.
        /// </summary>
        private static bool _tryGetSheetsPalletNumBundle(
            ErpDatabaseContainer dbContext,
            int palletTypeId, int? fatherRuleId, int sheetWidth, int sheetLength,
            string customerCode,
            string fluteCode,
            bool isFromSheetsOrder,
            out int palletNumBundleWidth, out int palletNumBundleLength
            )
        {
            // Each recursion level runs its own query for the rules whose father is the given id,
            // excluding soft-deleted rules.
            var palletTypePalletizationRules = dbContext.PalletTypePalletizationRules.Where(x => x.PalletTypeId == palletTypeId && x.FatherPalletizationRuleId == fatherRuleId && !x.IsDeleted).ToList();
            foreach (var pptpr in palletTypePalletizationRules)
            {
                if (_checkCondition(pptpr, sheetWidth, sheetLength, customerCode, fluteCode, isFromSheetsOrder))
                {
                    // check children rules 
                    if (_tryGetSheetsPalletNumBundle(dbContext, palletTypeId, pptpr.Id, sheetWidth, sheetLength,
                        customerCode, fluteCode, isFromSheetsOrder,
                        out int palletNumBundleWidth2, out int palletNumBundleLength2))
                    {
                        palletNumBundleWidth = palletNumBundleWidth2;
                        palletNumBundleLength = palletNumBundleLength2;
                        return true;
                    }
                    else
                    {
                        palletNumBundleWidth = pptpr.PalletNumBundleWidth;
                        palletNumBundleLength = pptpr.PalletNumBundleLength;
                        return true;
                    }
                }
            }

            // Reached when no rule at this level matches, including when the level has no rules at
            // all.
            palletNumBundleWidth = 0;
            palletNumBundleLength = 0;
            return false;
        }

        /// <summary>
        /// Tests one rule. The rule's condition id picks which input is compared, its relation id
        /// picks the comparison, and RuleRelationValue holds the text to compare against. Any
        /// combination not handled below returns false, for example a Customer condition with a
        /// &gt;= relation.
        /// </summary>
        private static bool _checkCondition(
            PalletTypePalletizationRule palletTypePalletizationRule,
            int sheetWidth, int sheetLength,
            string customerCode, string fluteCode,
            bool isFromSheetsOrder
            )
        {
            // Customer and flute codes are compared as exact, case-sensitive strings.
            if(palletTypePalletizationRule.RuleConditionId == ConditionCustomerId &&
                palletTypePalletizationRule.RuleRelationId == RelationEqualId)
            {
                if (customerCode == palletTypePalletizationRule.RuleRelationValue)
                    return true;
            }
            if (palletTypePalletizationRule.RuleConditionId == ConditionFluteId &&
                palletTypePalletizationRule.RuleRelationId == RelationEqualId)
            {
                if (fluteCode == palletTypePalletizationRule.RuleRelationValue)
                    return true;
            }
            // Width and length accept =, <= and >=, and int.Parse throws when RuleRelationValue is
            // not an integer. Example: value "1000" with <= matches a 950-wide sheet but not a
            // 1050-wide one.
            if (palletTypePalletizationRule.RuleConditionId == ConditionWidthId)
            {
                if (palletTypePalletizationRule.RuleRelationId == RelationEqualId &&
                    sheetWidth == int.Parse(palletTypePalletizationRule.RuleRelationValue))
                {
                    return true;
                }
                if (palletTypePalletizationRule.RuleRelationId == RelationLessOrEqualId &&
                    sheetWidth <= int.Parse(palletTypePalletizationRule.RuleRelationValue))
                {
                    return true;
                }
                if (palletTypePalletizationRule.RuleRelationId == RelationGreaterOrEqualId &&
                    sheetWidth >= int.Parse(palletTypePalletizationRule.RuleRelationValue))
                {
                    return true;
                }
            }
            if (palletTypePalletizationRule.RuleConditionId == ConditionLengthId)
            {
                if (palletTypePalletizationRule.RuleRelationId == RelationEqualId &&
                    sheetLength == int.Parse(palletTypePalletizationRule.RuleRelationValue))
                {
                    return true;
                }
                if (palletTypePalletizationRule.RuleRelationId == RelationLessOrEqualId &&
                    sheetLength <= int.Parse(palletTypePalletizationRule.RuleRelationValue))
                {
                    return true;
                }
                if (palletTypePalletizationRule.RuleRelationId == RelationGreaterOrEqualId &&
                    sheetLength >= int.Parse(palletTypePalletizationRule.RuleRelationValue))
                {
                    return true;
                }
            }
            // The value is parsed as "true" or "false" in any letter case; otherwise "1" means
            // true and anything else means false. The rule matches when the parsed value differs
            // from isFromSheetsOrder, so "true" matches when isFromSheetsOrder is false.
            if (palletTypePalletizationRule.RuleConditionId == ConditionIsBoxesOrderId &&
                palletTypePalletizationRule.RuleRelationId == RelationEqualId)
            {
                if (!bool.TryParse(palletTypePalletizationRule.RuleRelationValue, out bool ruleIsSheetsOrder))
                {
                    ruleIsSheetsOrder = palletTypePalletizationRule.RuleRelationValue == "1" ? true : false;
                }
                if (isFromSheetsOrder != ruleIsSheetsOrder)
                {
                    return true;
                }
            }
            // Same parsing as the boxes-order rule above, but this rule matches when the parsed
            // value equals isFromSheetsOrder.
            if (palletTypePalletizationRule.RuleConditionId == ConditionIsSheetsOrderId &&
                palletTypePalletizationRule.RuleRelationId == RelationEqualId)
            {
                if (!bool.TryParse(palletTypePalletizationRule.RuleRelationValue, out bool ruleIsSheetsOrder))
                {
                    ruleIsSheetsOrder = palletTypePalletizationRule.RuleRelationValue == "1" ? true : false;
                }
                if (isFromSheetsOrder == ruleIsSheetsOrder)
                {
                    return true;
                }
            }

            return false;
        }


        // OVERRIDES ------------------------------

        /// <summary>
        /// Get an Entity from the Database
        /// </summary>
        /// <param name="id">Id of the requested entity</param>
        /// <param name="defaultIncludes">Optionnal : change the default Navigation Properties to load</param>
        public override PalletTypePalletizationRule GetEntity(
            int id, 
            IEnumerable<string> defaultIncludes = null)
        {
            // The entity is read without change tracking from a context that is disposed on
            // return, so the caller gets it detached. Returns null when no row has the id.
            using (ErpDatabaseContainer context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<PalletTypePalletizationRule> query = context.PalletTypePalletizationRules;
                // Each include is a navigation-property path applied by name.
                if (defaultIncludes != null)
                    foreach (string include in defaultIncludes)
                        query = query.Include(include);
                return query.AsNoTracking().Where(x => x.Id == id).FirstOrDefault();
            }
        }


        /// <summary>
        /// Get a collection of entities matching with the predicate
        /// </summary>
        /// <param name="predicate">A lambda expression used for filter the elements to take</param>
        /// <param name="defaultIncludes">Optionnal : change the default Navigation Properties to load</param>
        public override IEnumerable<PalletTypePalletizationRule> GetEntities(
            System.Linq.Expressions.Expression<Func<PalletTypePalletizationRule, bool>> predicate,
            IEnumerable<string> defaultIncludes = null)
        {
            using (ErpDatabaseContainer context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<PalletTypePalletizationRule> query = context.PalletTypePalletizationRules;
                if (defaultIncludes != null)
                    foreach (string include in defaultIncludes)
                        query = query.Include(include);

                var result = query.Where(predicate);

                // ToList runs the query before the context is disposed, so the returned sequence
                // can still be enumerated afterwards.
                return result.AsNoTracking().ToList().AsEnumerable();
            }
        }

        /// <summary>
        /// Save changes in Entity into a Database context.
        /// In this context : EntityState.Modified or EntityState.Added will be set on the entity, SaveChanges with be called
        /// </summary>
        /// <param name="dbContext">Database context into wich the entity is to be saved</param>
        /// <returns>The current entity if no error occured</returns>
        public override PalletTypePalletizationRule Save(ErpDatabaseContainer dbContext)
        {
            // A detached entity is added as a new row. Otherwise only the state this context
            // already tracks for the entity is saved.
            if (dbContext.Entry(base.Entity).State == System.Data.Entity.EntityState.Detached)
            {
                dbContext.PalletTypePalletizationRules.Add(Entity);
            }

            int result = dbContext.SaveChanges();
            // Success means exactly one row was written. If SaveChanges writes more rows, such as
            // related new entities, null is returned even though the changes are stored.
            if (result == 1)
            {
                return base.Entity;
            }

            return null;
        }

        /// <summary>
        /// Delete the entity from its Database matching with Entity.Id
        /// </summary>
        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            // Deletes by the current entity's id through the other overload.
            return Delete(Entity.Id, dbContext);
        }

        /// <summary>
        /// Delete an entity from his Database
        /// </summary>
        /// <param name="id">Id of the entity to delete from his Database</param>
        /// <param name="dbContext">Optionnal : Database context into wich the entity is to be deleted. If not provided, a new context will be created.
        /// The entity will be detached from his database context after the operation.</param>
        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            // Records whether this method created the context, so that it disposes only its own
            // context and never the caller's.
            bool createNew = false;
            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                createNew = true;
            }


            // First throws InvalidOperationException when no row has the id.
            PalletTypePalletizationRule entity = dbContext.PalletTypePalletizationRules.Where(x => x.Id == id).First();

            // Removes the row itself rather than setting IsDeleted, the flag the rule queries
            // above filter on.
            dbContext.PalletTypePalletizationRules.Remove(entity);

            int result = dbContext.SaveChanges();

            if (createNew) 
                dbContext.Dispose();

            // Returns true only when exactly one row was affected.
            if (result == 1)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Validate the data of the Entity. Should set a Validator if not setted.
        /// </summary>
        public override bool Validate()
        {
            // The validator is created on first use and kept for later calls.
            if(Validator == null)
                Validator = new PalletTypePalletizationRuleValidator();

            return base.Validate();
        }
    }
}
