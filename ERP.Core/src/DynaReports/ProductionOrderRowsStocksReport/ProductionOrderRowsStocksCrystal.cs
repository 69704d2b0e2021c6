/*
 * Binds an embedded Crystal Reports layout to a typed report object. The seven sections are
 * exposed by position, including one group header at index 2 and one group footer at index 4. The
 * numbered Section properties skip those indexes, and all of them rely on the .rpt keeping this
 * section order. The empty setters keep the resource names fixed, so the engine always loads the
 * same embedded layout.
 */
using System.ComponentModel;
using CrystalDecisions.CrystalReports.Engine;

namespace ERP.Core.DynaReports.ProductionOrderRowsStocksReport
{
    public class ProductionOrderRowsStocksCrystal : ReportClass
    {
        public ProductionOrderRowsStocksCrystal()
        {
        }

        public override string ResourceName
        {
            get { return "ProductionOrderRowsStocksCrystal.rpt"; }
            set { }
        }

        public override bool NewGenerator
        {
            get { return true; }
            set { }
        }

        public override string FullResourceName
        {
            // Must equal the embedded resource's manifest name, built from the default namespace,
            // the folder path and the file name.
            get { return "ERP.Core.DynaReports.ProductionOrderRowsStocksReport.ProductionOrderRowsStocksCrystal.rpt"; }
            set { }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section Section1 => ReportDefinition.Sections[0];

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section Section2 => ReportDefinition.Sections[1];

        /// <summary>
        /// Index 2 is the group header, so Section3 maps to index 3 and not to 2.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section GroupHeaderSection1 => ReportDefinition.Sections[2];

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section Section3 => ReportDefinition.Sections[3];

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section GroupFooterSection1 => ReportDefinition.Sections[4];

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section Section4 => ReportDefinition.Sections[5];

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section Section5 => ReportDefinition.Sections[6];
    }
}
