/*
 * Narrows a tool query by the criteria a user fills in. Apply adds one Where for each criterion
 * that has a value, so the conditions combine with AND, and the query runs only when the caller
 * enumerates it. The lambdas read the filter's properties through this instance. The HasValue
 * checks happen at Apply time, but the compared values are read when the query executes, so the
 * properties should stay unchanged until the query has run.
 */
using ERP.Database;
using System.Linq;

namespace ERP.Core.Models
{
    /// <summary>
    /// The tool finder's filter: a text in the code or descriptions, the family, the location and
    /// detail choices, and the ranges of the sheet, box, object and bottle sizes. Sizes are
    /// width (size 1) and length (size 2); a filter left empty takes every tool.
    /// </summary>
    public class ToolFinderFilter
    {
        /// <summary>
        /// Matched as a trimmed substring of the code or of any of the three descriptions. A null,
        /// empty or whitespace value turns the text search off.
        /// </summary>
        public string Code { get; set; }
        public int? ToolFamilyId { get; set; }
        public int? DepositLocationId { get; set; }
        public int? ClampPositionId { get; set; }
        public int? BottlesSchemaId { get; set; }
        /// <summary>
        /// These counts are matched exactly, unlike the size bounds below.
        /// </summary>
        public int? BottlesPerBox { get; set; }
        public int? HivesPerBox { get; set; }

        public int? MinSheetGrossWidth { get; set; }
        public int? MaxSheetGrossWidth { get; set; }
        public int? MinSheetGrossLength { get; set; }
        public int? MaxSheetGrossLength { get; set; }
        public int? MinSheetNetWidth { get; set; }
        public int? MaxSheetNetWidth { get; set; }
        public int? MinSheetNetLength { get; set; }
        public int? MaxSheetNetLength { get; set; }

        public int? MinBoxLength { get; set; }
        public int? MaxBoxLength { get; set; }
        public int? MinBoxWidth { get; set; }
        public int? MaxBoxWidth { get; set; }
        public int? MinBoxHeight { get; set; }
        public int? MaxBoxHeight { get; set; }

        public decimal? MinObjectLength { get; set; }
        public decimal? MaxObjectLength { get; set; }
        public decimal? MinObjectWidth { get; set; }
        public decimal? MaxObjectWidth { get; set; }
        public decimal? MinObjectHeight { get; set; }
        public decimal? MaxObjectHeight { get; set; }

        public decimal? BottleHeightMin { get; set; }
        public decimal? BottleHeightMax { get; set; }
        public decimal? BottleNeckDiameterMin { get; set; }
        public decimal? BottleNeckDiameterMax { get; set; }
        public decimal? BottleBottomDiameterMin { get; set; }
        public decimal? BottleBottomDiameterMax { get; set; }

        /// <summary>
        /// The live tools that meet every filter given; a tool without a size a range asks for is
        /// left out.
        /// </summary>
        public IQueryable<Tool> Apply(IQueryable<Tool> tools)
        {
            // Deleted tools are always removed, even when every other criterion is empty.
            tools = tools.Where(x => !x.IsDeleted);

            if (!string.IsNullOrWhiteSpace(Code))
            {
                // The trimmed text goes into a local, so the query keeps that value even if Code
                // changes later; for example, " AB12 " searches for AB12.
                var text = Code.Trim();
                tools = tools.Where(x => x.Code.Contains(text) || x.Description1.Contains(text) || x.Description2.Contains(text) || x.Description3.Contains(text));
            }
            // Ids compare with ==, so only a tool whose id equals the chosen one passes, and a
            // tool with a null id never matches.
            if (ToolFamilyId.HasValue) tools = tools.Where(x => x.ToolFamilyId == ToolFamilyId);
            if (DepositLocationId.HasValue) tools = tools.Where(x => x.DepositLocationId == DepositLocationId);
            // These criteria read through ToolDetail, while the family and the location are
            // columns of the tool itself.
            if (ClampPositionId.HasValue) tools = tools.Where(x => x.ToolDetail.ClampPositionId == ClampPositionId);
            if (BottlesSchemaId.HasValue) tools = tools.Where(x => x.ToolDetail.BottlesSchemaId == BottlesSchemaId);
            if (BottlesPerBox.HasValue) tools = tools.Where(x => x.ToolDetail.BottlesPerBox == BottlesPerBox);
            if (HivesPerBox.HasValue) tools = tools.Where(x => x.ToolDetail.HivesPerBox == HivesPerBox);

            // Each bound is inclusive and applied on its own, so a range can be one-sided. Min 100
            // with Max 200 keeps 100 through 200, Min 100 alone keeps 100 and up, and a Min above
            // the Max keeps nothing.
            if (MinSheetGrossWidth.HasValue) tools = tools.Where(x => x.SheetGrossSize1 >= MinSheetGrossWidth);
            if (MaxSheetGrossWidth.HasValue) tools = tools.Where(x => x.SheetGrossSize1 <= MaxSheetGrossWidth);
            if (MinSheetGrossLength.HasValue) tools = tools.Where(x => x.SheetGrossSize2 >= MinSheetGrossLength);
            if (MaxSheetGrossLength.HasValue) tools = tools.Where(x => x.SheetGrossSize2 <= MaxSheetGrossLength);
            if (MinSheetNetWidth.HasValue) tools = tools.Where(x => x.SheetNetSize1 >= MinSheetNetWidth);
            if (MaxSheetNetWidth.HasValue) tools = tools.Where(x => x.SheetNetSize1 <= MaxSheetNetWidth);
            if (MinSheetNetLength.HasValue) tools = tools.Where(x => x.SheetNetSize2 >= MinSheetNetLength);
            if (MaxSheetNetLength.HasValue) tools = tools.Where(x => x.SheetNetSize2 <= MaxSheetNetLength);

            // Box sizes are integer columns of the tool, while the object and bottle sizes below
            // are decimals in ToolDetail.
            if (MinBoxLength.HasValue) tools = tools.Where(x => x.BoxLength >= MinBoxLength);
            if (MaxBoxLength.HasValue) tools = tools.Where(x => x.BoxLength <= MaxBoxLength);
            if (MinBoxWidth.HasValue) tools = tools.Where(x => x.BoxWidth >= MinBoxWidth);
            if (MaxBoxWidth.HasValue) tools = tools.Where(x => x.BoxWidth <= MaxBoxWidth);
            if (MinBoxHeight.HasValue) tools = tools.Where(x => x.BoxHeight >= MinBoxHeight);
            if (MaxBoxHeight.HasValue) tools = tools.Where(x => x.BoxHeight <= MaxBoxHeight);

            if (MinObjectLength.HasValue) tools = tools.Where(x => x.ToolDetail.ObjectLength >= MinObjectLength);
            if (MaxObjectLength.HasValue) tools = tools.Where(x => x.ToolDetail.ObjectLength <= MaxObjectLength);
            if (MinObjectWidth.HasValue) tools = tools.Where(x => x.ToolDetail.ObjectWidth >= MinObjectWidth);
            if (MaxObjectWidth.HasValue) tools = tools.Where(x => x.ToolDetail.ObjectWidth <= MaxObjectWidth);
            if (MinObjectHeight.HasValue) tools = tools.Where(x => x.ToolDetail.ObjectHeight >= MinObjectHeight);
            if (MaxObjectHeight.HasValue) tools = tools.Where(x => x.ToolDetail.ObjectHeight <= MaxObjectHeight);

            // The bottle bounds put Min and Max after the name but follow the same inclusive rule.
            if (BottleHeightMin.HasValue) tools = tools.Where(x => x.ToolDetail.BottleHeight >= BottleHeightMin);
            if (BottleHeightMax.HasValue) tools = tools.Where(x => x.ToolDetail.BottleHeight <= BottleHeightMax);
            if (BottleNeckDiameterMin.HasValue) tools = tools.Where(x => x.ToolDetail.BottleNeckDiameter >= BottleNeckDiameterMin);
            if (BottleNeckDiameterMax.HasValue) tools = tools.Where(x => x.ToolDetail.BottleNeckDiameter <= BottleNeckDiameterMax);
            if (BottleBottomDiameterMin.HasValue) tools = tools.Where(x => x.ToolDetail.BottleBottomDiameter >= BottleBottomDiameterMin);
            if (BottleBottomDiameterMax.HasValue) tools = tools.Where(x => x.ToolDetail.BottleBottomDiameter <= BottleBottomDiameterMax);

            // Only the composed query comes back. A filter with every criterion empty still
            // returns it, with the deleted tools taken out.
            return tools;
        }
    }
}
