/*
 * Checks a sheet's width and length against a machine's size limits and returns a message for the
 * first limit broken, or an empty string otherwise. The row-model overload reads the machine, its
 * measures and the sheet sizes, then passes them to the second overload, which does the checks.
 * isBlocking picks which set of limits applies.
 */
namespace ERP.Core.Models
{
    using ERP.Core.Properties;
    using ERP.Database;
    using ERP.Domain;
    using ERP.Domain.Extensions;
    using ERP.Domain.Utilities.MathExtensions;
    using System.ComponentModel.DataAnnotations;

    public partial class DynaSheetsOrderRowModel : BaseModel<ProductionOrderRow, IGenericTable<ITableField>>
    {
        public static string GetMachineMeasuresErrorValidator(
            DynaSheetsOrderRowModel sheetsOrderRowModel,
            bool isBlocking)
        {
            var machineMeasure = sheetsOrderRowModel.MachineMeasure;
            var machine = sheetsOrderRowModel.Machine;
            // The sheet sizes are cast to decimal to fit the second overload's parameters.
            var sheetWidth = (decimal)sheetsOrderRowModel.SheetWidth;
            var sheetLength = (decimal)sheetsOrderRowModel.SheetLength;
            return GetMachineMeasuresErrorValidator(machine, machineMeasure, sheetWidth, sheetLength, isBlocking);
        }

        public static string GetMachineMeasuresErrorValidator(Machine machine, MachineMeasure machineMeasure, decimal sheetWidth, decimal sheetLength, bool isBlocking)
        {
            // With no machine or no measures there is nothing to check, so the result is the same
            // empty string a passing sheet gets.
            if (machineMeasure == null || machine == null)
            {
                return string.Empty;
            }

            // isBlocking selects the blocking limits, otherwise the warning ones. A null or zero
            // limit counts as unset and its check is skipped. Comparisons are strict, so a sheet
            // exactly at a limit passes.
            var minSheetWidth = isBlocking ? machineMeasure.BlockingMinSheetWidth : machineMeasure.WarningMinSheetWidth;
            if (!minSheetWidth.IsNullOrZero() && sheetWidth < minSheetWidth)
            {
                // For example, a minimum width of 500 and a sheet width of 400 give the machine
                // description, the min-width text and "(500)".
                return string.Format(
                    "{0}: {1} ({2})",
                    machine.Description,
                    Resources.Validator_ValidationRules_Custom_Boms_MinSheetWidth,
                    minSheetWidth);
            }

            var minSheetLength = isBlocking ? machineMeasure.BlockingMinSheetLength : machineMeasure.WarningMinSheetLength;
            if (!minSheetLength.IsNullOrZero() && sheetLength < minSheetLength)
            {
                return string.Format(
                    "{0}: {1} ({2})",
                    machine.Description,
                    Resources.Validator_ValidationRules_Custom_Boms_MinSheetLength,
                    minSheetLength);
            }

            // The order is min width, min length, max width, then max length, and the first
            // failure returns, so later breaches go unreported.
            var maxSheetWidth = isBlocking ? machineMeasure.BlockingMaxSheetWidth : machineMeasure.WarningMaxSheetWidth;
            if (!maxSheetWidth.IsNullOrZero() && sheetWidth > maxSheetWidth)
            {
                return string.Format(
                    "{0}: {1} ({2})",
                    machine.Description,
                    Resources.Validator_ValidationRules_Custom_Boms_MaxSheetWidth,
                    maxSheetWidth);
            }

            var maxSheetLength = isBlocking ? machineMeasure.BlockingMaxSheetLength : machineMeasure.WarningMaxSheetLength;
            if (!maxSheetLength.IsNullOrZero() && sheetLength > maxSheetLength)
            {
                return string.Format(
                    "{0}: {1} ({2})",
                    machine.Description,
                    Resources.Validator_ValidationRules_Custom_Boms_MaxSheetLength,
                    maxSheetLength);
            }

            // Every limit that is set was met.
            return string.Empty;
        }
    }
}
