/*
 * Holds one stereo definition search row with descriptions, piece size, color counts and an
 * optional printing mode, which is also exposed as its enum member name.
 */
using System;

namespace ERP.Database.DynaSearchs
{
    public class StereoDefinitionDynaSearchItem : BaseDynaSearchItem
    {
        public override int Id { get; set; }

        public string FullName { get; set; }

        public string StereoDefinitionCode { get; set; }

        public string Description1 { get; set; }

        public string Description2 { get; set; }

        public string Description3 { get; set; }

        public int? PieceLength { get; set; }

        public int? PieceWidth { get; set; }

        public string CustomerReference { get; set; }

        public int? PaintsNumber { get; set; }

        public int? InksNumber { get; set; }

        public int? PrintingMode { get; set; }

        /// <summary>
        /// Returns an empty string when PrintingMode is null. Otherwise Enum.GetName returns the
        /// member name for that value, or null if no member of the enum has that value.
        /// </summary>
        public string PrintingModeName
        {
            get
            {
                if (PrintingMode.HasValue)
                {
                    return Enum.GetName(typeof(PrintingMode), PrintingMode.Value);
                }
                return string.Empty;
            }
        }
    }
}
