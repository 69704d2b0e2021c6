using ERP.Database;
using ERP.Domain.Components;
using Infralution.Localization.Wpf;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;

namespace ERP.Core.Helpers
{
    //---------------------------------------------------------------------------------------
    /// <summary>
    /// BomOrderQuantityCalculation params
    /// </summary>
    //---------------------------------------------------------------------------------------
    public class BomMinimumQuantityCalculationParams
    {
        /// <summary>
        /// Main Sheet (raw materials)
        /// </summary>
        public int ProductId { get; set; }
        /// <summary>
        /// Product width
        /// </summary>
        public int BoxWidth { get; set; }
        /// <summary>
        /// Property names are looked up as condition keys in app settings, so renaming one silently
        /// stops its conditions from matching.
        /// </summary>
        public int BoxLength { get; set; }
        public int BoxHeight { get; set; }
        /// <summary>
        /// Matched by substring: a condition value with its spaces removed matches if any entry
        /// contains it.
        /// </summary>
        public List<string> PaperType { get; set; }
        public int FluteNumber { get; set; }
        public string FluteType { get; set; }
        public string FefcoBox { get; set; }
        public int ColorsNumber { get; set; }
        public int SpecialColorsNumber { get; set; }
        public int PaintsNumber { get; set; }
        public bool HasCutter { get; set; }
        public bool IsFirstProduction { get; set; }
        public decimal M2Sheet { get; set; }
        public decimal ProductionQualityGrammage { get; set; }
        public decimal M2Box { get; set; }
        public decimal Dimension2 { get; set; }
        public decimal Dimension1 { get; set; }
        public int PieceWidth { get; set; }
        public int PieceLength { get; set; }
        public decimal BomNumberOut { get; set; }
        public int QuantityPerBundle { get; set; }
        public int QuantityPerPallet { get; set; }
        public int GluePoints { get; set; }
        public bool QualityIsTreated { get; set; }
        public string FefcoBoxCode { get; set; }
        public decimal ColorCoverage { get; set; }
        /// <summary>
        /// Matched with string Contains, so a condition value matches any substring of this text.
        /// </summary>
        public string MachineCodes { get; set; }
    }

    //---------------------------------------------------------------------------------------
    /// <summary>
    /// Create production ororders helper class
    /// </summary>
    //---------------------------------------------------------------------------------------
    public static class ProductionOrderRowHelper
    {
        /// <summary>
        /// Recursion method that checks all conditions and a tuple of values corresponding to minimum/maximum value and minimum/maximum value m2
        /// </summary>
        /// <param name="dbContext">database context</param>
        /// <param name="bomMinimumQuantities">parent bom minimum quantity list</param>
        /// <param name="value">current value assigend to the bom minimum quantity</param>
        /// <param name="valueM2">current m2 value assigend to the bom minimum quantity</param>
        /// <param name="type">quantity or coverage</param>
        /// <returns>min-max tuple values</returns>
        public static (decimal value, decimal valueM2) GetBomOrderQuantityLimit(ErpDatabaseContainer dbContext, List<BomMinimumQuantity> bomMinimumQuantities, BomMinimumQuantityCalculationParams bomOrderQuantityCalculationParams, decimal value, decimal valueM2, BomMinimumQuantityTypes type)
        {
            // check empty data
            if (bomMinimumQuantities == null || !bomMinimumQuantities.Any())
            {
                // A leaf or unmatched branch keeps the values passed in, which are those of the
                // parent node.
                return (value, valueM2);
            }

            //assign tmp values
            (decimal value, decimal valueM2) valueTuple = (value, valueM2);

            //iterate on structure
            foreach (var bomMinimumQuantity in bomMinimumQuantities.Where(x => x.Type == type))
            {
                //checks if we find something that matches conditions and relations
                bool foundOne = false;

                //iterate all properties, they can correspond with conditions ids
                foreach (var prop in bomOrderQuantityCalculationParams.GetType().GetProperties())
                {
                    //skip product id
                    if (prop.Name == "ProductId")
                        continue;

                    //dynamically read app settings for mapping porduction order row to bom minimum quantities id
                    var providerConditionKey = $"Advanced.ComboBoxItemsIds.BomMinimumQuantityConditions:{prop.Name}";

                    //paper type is a particular case, it is an array and could return more than one record
                    if (prop.Name == "PaperType" && bomMinimumQuantity.MinimumQuantityConditionId == AppSettings.GetValue<int>(providerConditionKey) && bomMinimumQuantity.MinimumQuantityRelationId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineAdjustmentsRelations:="))
                    {
                        // Spaces are stripped only from the condition value, not from the paper
                        // types, so a value of "A B" matches an entry containing "AB".
                        if (bomOrderQuantityCalculationParams.PaperType.Any(x => x.Contains(bomMinimumQuantity.RelationValue.Replace(" ", string.Empty))))
                        {
                            // Children come in Sequence order and deleted ones are skipped; the
                            // first child that matches wins, so order sets priority.
                            var bomMinimumQuantityChildren = dbContext.BomMinimumQuantities.Where(x => x.FatherBomMinimumQuantityId == (int?)bomMinimumQuantity.Id && x.IsDeleted == false).OrderBy(x => x.Sequence).ToList();
                            //attempt to find all subconditions
                            valueTuple = GetBomOrderQuantityLimit(dbContext, bomMinimumQuantityChildren, bomOrderQuantityCalculationParams, bomMinimumQuantity.Value.GetValueOrDefault(0), bomMinimumQuantity.ValueM2.GetValueOrDefault(0), type);
                            // Leaving the property loop here means a node can only match once,
                            // through its first matching property.
                            foundOne = true;
                            break;
                        }
                        continue;
                    }

                    //machine codes is a particular case, it is an array and could return more than one record
                    if (prop.Name == "MachineCodes" && bomMinimumQuantity.MinimumQuantityConditionId == AppSettings.GetValue<int>(providerConditionKey) && bomMinimumQuantity.MinimumQuantityRelationId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineAdjustmentsRelations:=") && bomOrderQuantityCalculationParams.MachineCodes.Contains(bomMinimumQuantity.RelationValue))
                    {
                        // Same descent as for paper type: the matched node's value and m2 value
                        // become the defaults its children may override.
                        var bomMinimumQuantityChildren = dbContext.BomMinimumQuantities.Where(x => x.FatherBomMinimumQuantityId == (int?)bomMinimumQuantity.Id && x.IsDeleted == false).OrderBy(x => x.Sequence).ToList();
                        //attempt to find all subconditions
                        valueTuple = GetBomOrderQuantityLimit(dbContext, bomMinimumQuantityChildren, bomOrderQuantityCalculationParams, bomMinimumQuantity.Value.GetValueOrDefault(0), bomMinimumQuantity.ValueM2.GetValueOrDefault(0), type);
                        foundOne = true;
                        break;
                    }

                    //check condition
                    if (bomMinimumQuantity.MinimumQuantityConditionId == AppSettings.GetValue<int>(providerConditionKey))
                    {
                        //compare the single values
                        var isOneFound = false;
                        // Both sides are converted to the property type with the UI culture, so
                        // decimal condition values are parsed with that culture's separator.
                        var paramValue = Convert.ChangeType(bomOrderQuantityCalculationParams.GetType().GetProperty(prop.Name).GetValue(bomOrderQuantityCalculationParams), prop.PropertyType, CultureManager.UICulture);
                        // A relation value that cannot be converted to the property type throws
                        // here, and the whole calculation fails.
                        var relationValue = Convert.ChangeType(bomMinimumQuantity.RelationValue, prop.PropertyType, CultureManager.UICulture);

                        // particular cases data types
                        if (prop.Name == "FefcoBox" || prop.Name == "FluteType")
                        {
                            // Numeric codes compare as integers, so "0201" equals "201" and <= /
                            // >= order by number rather than text.
                            if (Int32.TryParse(bomOrderQuantityCalculationParams.GetType().GetProperty(prop.Name).GetValue(bomOrderQuantityCalculationParams).ToString(), out int pVal) &&
                                Int32.TryParse(bomMinimumQuantity.RelationValue, out int rVal))
                            {
                                // When either side is not numeric the string values from above are
                                // kept, and <= / >= then compare them as text.
                                paramValue = pVal;
                                relationValue = rVal;
                            }
                        }

                        //get if equals
                        if (bomMinimumQuantity.MinimumQuantityRelationId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineAdjustmentsRelations:="))
                        {
                            // Equals is type sensitive, which is why both sides were converted to
                            // the same type beforehand.
                            isOneFound = CompareEqual(paramValue, relationValue);
                        }

                        //less or equal then
                        if (bomMinimumQuantity.MinimumQuantityRelationId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineAdjustmentsRelations:<="))
                        {
                            // Numeric limits read as param <= condition value: a BoxWidth of 400
                            // matches a "<= 500" node.
                            isOneFound = CompareLessThanOrEqual(paramValue, relationValue);
                        }

                        //greater or equal then
                        if (bomMinimumQuantity.MinimumQuantityRelationId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineAdjustmentsRelations:>="))
                        {
                            isOneFound = CompareGreaterThanOrEqual(paramValue, relationValue);
                        }

                        // Only the first matching sibling is followed; later siblings are never
                        // checked, even if they also match.
                        if (isOneFound)
                        {
                            var bomMinimumQuantityChildren = dbContext.BomMinimumQuantities.Where(x => x.FatherBomMinimumQuantityId == (int?)bomMinimumQuantity.Id && x.IsDeleted == false).OrderBy(x => x.Sequence).ToList();
                            //attempt to find all subconditions
                            valueTuple = GetBomOrderQuantityLimit(dbContext, bomMinimumQuantityChildren, bomOrderQuantityCalculationParams, bomMinimumQuantity.Value.GetValueOrDefault(0), bomMinimumQuantity.ValueM2.GetValueOrDefault(0), type);
                            foundOne = true;
                            break;
                        }
                    }
                }

                //exit the structure
                if (foundOne)
                {
                    // Without this break a later sibling could overwrite the values already found
                    // deeper in the tree.
                    break;
                }
            }

            //return the current node values
            return valueTuple;
        }

        /// <summary>
        /// Dynamically checks and evaluates whether value1 is less than or equal to value2
        /// </summary>
        /// <param name="value1">value1</param>
        /// <param name="value2">value2</param>
        /// <returns>trye if it matches, false otherwise</returns>
        public static bool CompareLessThanOrEqual(object value1, object value2) => value1 is IComparable && value2 is IComparable && ((IComparable)value1).CompareTo(value2) <= 0;

        /// <summary>
        /// Dynamically checks and evaluates whether value1 is greater than or equal to value2
        /// </summary>
        /// <param name="value1">value1</param>
        /// <param name="value2">value2</param>
        /// <returns>trye if it matches, false otherwise</returns>
        public static bool CompareGreaterThanOrEqual(object value1, object value2) => value1 is IComparable && value2 is IComparable && ((IComparable)value1).CompareTo(value2) >= 0;

        /// <summary>
        /// Dynamically checks and evaluates whether value1 equals value2
        /// </summary>
        /// <param name="value1">value1</param>
        /// <param name="value2">value2</param>
        /// <returns>trye if it matches, false otherwise</returns>
        public static bool CompareEqual(object value1, object value2) => value1.Equals(value2);
    }
}
